/*
 * Runs a damage cloud made of several particle layers, each with its own radius and delay.
 * activate starts every layer's particles and one coroutine per layer, which checks the player's
 * distance three times, half a second apart, after that layer's delay. stop kills those coroutines
 * and particles. A cooldown, adjusted by minus the frame time in Update, blocks another activate
 * while its min is above zero.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using MEC;
using DarkTonic.MasterAudio;

public class DeathCloud : MonoBehaviour
{
    [Serializable]
    public class DeathCloudStats
    {
        public ParticleSystem pS;
        public float radius;
        public float delay;
    }

    public List<DeathCloudStats> stats = new List<DeathCloudStats>();
    List<CoroutineHandle> handles = new List<CoroutineHandle>();

    FloatRange cooldown = new FloatRange(0f, 1f);

    // --------------------------
    //       BUILT IN METHODS
    // --------------------------
    void Update()
    {
        cooldown.adjust(-Time.deltaTime);
    }

    public void activate()
    {
        if (cooldown.min > 0) return;

        handles.Clear();

        // The pitch is 4 divided by the first layer's delay, so a delay of 2 plays at pitch 2. An
        // empty stats list throws here.
        MasterAudio.PlaySound3DAtVector3AndForget("Wind", transform.position, 1f, 4f / stats[0].delay, 0f);

        foreach (DeathCloudStats s in stats)
        {
            s.pS.Play();
            // CancelWith ties each check to this object, so the check ends when the object is
            // destroyed.
            handles.Add(Timing.RunCoroutine(_checkPlayer(s.delay, s.radius).CancelWith(gameObject)));
            // Each pass overwrites the cooldown, so the last layer's delay sets it.
            cooldown = new FloatRange(s.delay, s.delay);
        }
    }

    public void stop()
    {
        foreach (CoroutineHandle h in handles)
        {
            Timing.KillCoroutines(h);
        }
        handles.Clear();

        foreach (DeathCloudStats s in stats)
        {
            s.pS.Stop();
        }
    }

    IEnumerator<float> _checkPlayer(float delay, float radius)
    {
        yield return Timing.WaitForSeconds(delay);
        // The health checks between waits end the run as soon as the player is dead.
        if (Crumb.Main.stats.health.min <= 0) yield break;
        checkPlayer(radius);

        if (Crumb.Main.stats.health.min <= 0) yield break;
        yield return Timing.WaitForSeconds(0.5f);
        checkPlayer(radius);

        if (Crumb.Main.stats.health.min <= 0) yield break;
        yield return Timing.WaitForSeconds(0.5f);
        checkPlayer(radius);
    }

    void checkPlayer(float radius)
    {
        if (!transform || !Crumb.Main || !Crumb.Main.transform || Crumb.Main.stats.health.min <= 0)
        {
            return;
        }

        // The player is hurt only when strictly inside this layer's radius from the cloud's own
        // position.
        if (Vector2.Distance(transform.position, Crumb.Main.transform.position) < radius)
        {
            Crumb.Main.takeHit(1, 0, transform.position, true, true, null, false);
        }
    }
}

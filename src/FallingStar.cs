/*
 * A projectile hazard fired at the player. On spawn its speed and its trail's particle lifetime
 * are scaled by hazard difficulty. fire plays the trail, applies one impulse and schedules destroy
 * after five seconds. Once below y -128 it stops and spawns explosion effects along the straight
 * line from its spawn point, at most once, spread over frames.
 */
using DarkTonic.MasterAudio;
using MEC;
using System.Collections.Generic;
using UnityEngine;

public class FallingStar : Hazard
{
    public Rigidbody2D rB;
    public ParticleSystem pS;
    public float speed = 100;

    private Vector2 startPos;
    private Vector2 prevPos;
    private bool spotsSet;

    private void Awake()
    {
        startPos = transform.position;
        // Speed scales with hazard difficulty once, at spawn (Awake), before fire can be called.
        speed *= DifficultyController.Main.getHazardDifficulty();

        var main = pS.main;
        // Higher difficulty shrinks the added lifetime: difficulty 2 adds 0.5 seconds to both ends
        // of the range.
        main.startLifetime = new ParticleSystem.MinMaxCurve(main.startLifetime.constantMin + (1f / DifficultyController.Main.getHazardDifficulty()), main.startLifetime.constantMax + (1f / DifficultyController.Main.getHazardDifficulty()));
    }
    private void Update()
    {
        if (transform.position.y < -128)
        {
            rB.velocity = Vector2.zero;
            // Update repeats this every frame while the star is low; the spotsSet flag makes later
            // runs exit at once, and CancelWith ends the coroutine with the object.
            Timing.RunCoroutine(_setSpots().CancelWith(gameObject));
        }
    }
    IEnumerator<float> _setSpots()
    {
        if (spotsSet)
        {
            yield break;
        }
        spotsSet = true;
        Vector2 normalizedDir = ((Vector2)transform.position - startPos).normalized;
        float dist = Vector2.Distance(transform.position, startPos);
        // A spot every 50 units up to the path's end; those below zero are skipped.
        for (int i = 0; i * 50 < dist; i++)
        {
            Vector2 targetPos = startPos + normalizedDir * (i * 50) + Ju.AdjustedRandomUnitVector(new FloatRange(0, 10));
            if (targetPos.y < 0)
            {
                continue;
            }
            PoolController.SpawnRandom("ExplosionStart", targetPos);
            if (Ju.CoinFlip())
            {
                yield return 0f;
            }
        }
    }
    private void LateUpdate()
    {
        prevPos = transform.position;
    }
    public void fire(Vector2 dir)
    {
        pS.Play();
        rB.AddForce(dir * speed, ForceMode2D.Impulse);
        // Invoke by name calls the override below; Hazard's destroyed flag stops a second run.
        Invoke("destroy", 5);
    }
    public override void destroy()
    {
        var main = pS.main;
        // The trail stops looping and is set to destroy its object once it stops, before the base
        // destroy runs.
        main.stopAction = ParticleSystemStopAction.Destroy;
        main.loop = false;
        base.destroy();
    }
}

/*
 * A cloud that the player bursts on contact, refilling extra jumps and getting a boost along the
 * cloud's up direction.
 */
using DarkTonic.MasterAudio;
using UnityEngine;

public class LittleCloud : Hazard
{
    public ParticleSystem rain;
    public ParticleSystem ambientPS;
    public ParticleSystem deathPS;

    public void OnTriggerEnter2D(Collider2D collision)
    {
        if (!collision.CompareTag("Player"))
        {
            return;
        }
        Crumb.Main.extraJumps.cap();
        Crumb.Main.turbo(Ju.AngleToVector(transform.eulerAngles.z + 90), new Vector2(Crumb.Main.rB.velocity.x, 0), 3f);
        destroy();
    }
    public override void destroy()
    {
        MasterAudio.PlaySound3DAtVector3AndForget("Poof", transform.position);
        // Children are detached so their particles keep playing after the base destroy removes the
        // cloud.
        transform.DetachChildren();
        deathPS.Play();
        ambientPS.Stop();
        rain.Play();
        base.destroy();
    }
}

/*
 * A mine that hurts the player, refills extra jumps and boosts them along its up direction with
 * strength 6, then explodes through Hazard's destroy.
 */
using DarkTonic.MasterAudio;
using UnityEngine;

public class Mine : Hazard
{
    public void OnTriggerEnter2D(Collider2D collision)
    {
        if (!collision.CompareTag("Player"))
        {
            return;
        }
        // The hit is taken before the jump refill and the boost.
        Crumb.Main.takeHit(1, 0, transform.position);
        Crumb.Main.extraJumps.cap();
        Crumb.Main.turbo(Ju.AngleToVector(transform.eulerAngles.z + 90), new Vector2(Crumb.Main.rB.velocity.x, 0), 6f);
        destroy();
    }

    protected override void destroyEffect()
    {
        PoolController.SpawnRandomParticle("ExplosionEffects", transform.position);
        MasterAudio.PlaySound3DAtVector3AndForget("Explosion", transform.position);
    }
}

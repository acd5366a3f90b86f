/*
 * A pooled explosion warning: after a random delay on each spawn it flashes, one second later it
 * spawns an explosion, and it then returns to its pool.
 */
using LanteRel;
using PathologicalGames;
using UnityEngine;

public class ExplosionStart : MonoBehaviour
{
    public ParticleSystem pS;

    public FloatRange delayRange;
    private float delay;

    void OnSpawned(SpawnPool pool)
    {
        delay = delayRange.random();

        // The delay is drawn again on every spawn, so reused instances vary.
        Invoke("createFlash", delay);
    }

    private void createFlash()
    {
        pS.Play();

        Invoke("createExplosion", 1);
    }

    private void createExplosion()
    {
        PoolController.SpawnRandomParticle("Explosion", transform.position, new Quaternion());
        // The instance returns to the ExplosionStart pool one second after the explosion spawns.
        PoolManager.Pools["ExplosionStart"].Despawn(transform, 1);
    }
}

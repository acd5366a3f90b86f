/*
 * Applies a particle collision to whatever it struck. It plays an optional 3D sound at that
 * object, then hurts and stains the player, and, when the flags allow, hurts an Entity or destroys
 * a Hazard found on the object or its parents.
 */
using UnityEngine;

using DarkTonic.MasterAudio;

public class DamageParticle : MonoBehaviour
{
    public bool canHurtEnemies;
    public bool canHurtHazards;

    public string sound;

    // --------------------------
    //       BUILT IN METHODS
    // --------------------------
    void OnParticleCollision(GameObject other)
    {
        // Unity stores an unset name as "", which plays nothing.
        if (!string.IsNullOrEmpty(sound))
        {
            MasterAudio.PlaySound3DAtVector3AndForget(sound, other.transform.position);
        }

        if (other.CompareTag("Player"))
        {
            // The hit always deals 1 damage with power 500, and the last false marks it as not
            // coming from the player.
            Crumb.Main.takeHit(1, 500, Vector2.zero, true, false, null, false);
            Crumb.Main.stainer.stain(other, other.transform.position + (Vector3.up * Ju.Random(8, 24)));
        }

        if (canHurtEnemies && other.CompareTag("Enemy"))
        {
            // The parent search lets a particle that strikes a child collider still reach the
            // owning Entity.
            Entity entity = other.GetComponentInParent<Entity>();
            if (entity)
            {
                entity.takeHit(1, 0, entity.transform.position, false, false, null, false);
            }
        }

        if (canHurtHazards && other.CompareTag("Hazard"))
        {
            Hazard hazard = other.GetComponentInParent<Hazard>();
            if (hazard)
            {
                hazard.destroy();
            }
        }
    }
}

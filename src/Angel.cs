/*
 * An Angel is an enemy that shoots a projectile at the player in three steps. attack starts a
 * wind-up animation. Animation events then call shoot and endShoot in that order. When it dies,
 * its tail stones break off and fall as separate physics bodies.
 */
using UnityEngine;
using System.Collections.Generic;
using DarkTonic.MasterAudio;

public class Angel : Enemy
{
    public Animator shootEffectsAnim;

    public float projectileSpeed;

    public List<Rigidbody2D> tailStoneRBs = new List<Rigidbody2D>();

    protected override void setDifficulty()
    {
        base.setDifficulty();
        // Projectile speed is scaled by the hazard difficulty, dampened with a factor of 4, after
        // the base stats have been scaled.
        projectileSpeed *= Ju.DampenStat(DifficultyController.Main.getHazardDifficulty(), 4);
    }

    protected override void attack()
    {
        base.attack();

        // base.attack has already restarted the cooldown, so an angel whose position is inside
        // chunk geometry skips this shot and waits a full cycle.
        if (Physics2D.OverlapPoint(transform.position, Ju.ChunkLayers()))
            return;

        shootEffectsAnim.enabled = true;
        // The wind-up plays at the difficulty-scaled attack speed. shoot puts the speed back to 1
        // for the burst.
        shootEffectsAnim.speed = attackSpeedAdjust;
        shootEffectsAnim.SetTrigger("CrossSpin");
        MasterAudio.PlaySound3DAtVector3AndForget("EnemyShootWindup", transform.position);
    }

    public void shoot()
    {
        shootEffectsAnim.speed = 1;
        shootEffectsAnim.SetTrigger("DiamondBurst");

        Vector2 dir = (PlayerController.Main.transform.position - transform.position).normalized;
        // The projectile's mask contains only the Player layer. Its angle comes from the
        // normalized direction to the player at the moment of firing.
        Instantiate(ObjectPrefabs.Main.projectile, transform.position, Quaternion.identity).fire(1 << LayerMask.NameToLayer("Player"), Ju.VectorToAngle(dir), projectileSpeed);
        MasterAudio.PlaySound3DAtVector3AndForget("Shoot", transform.position);
    }

    public void endShoot()
    {
        shootEffectsAnim.enabled = false;
    }

    public override void die()
    {
        base.die();
        shootEffectsAnim.gameObject.SetActive(false);

        // Each stone gets more extra gravity than the one before. The first gets +0, the second
        // +0.25, the third +0.5, so the tail falls apart in a staggered way.
        float increaseGrav = 0;
        foreach(Rigidbody2D rb in tailStoneRBs)
        {
            rb.bodyType = RigidbodyType2D.Dynamic;
            rb.gravityScale += increaseGrav;
            increaseGrav += 0.25f;

            rb.AddForce(new Vector2(Ju.Random(-20, 20), 0), ForceMode2D.Impulse);
            rb.AddTorque(Ju.Random(-50f, 50f));
            // Unparenting lets each stone fall on its own, away from the angel's transform.
            rb.transform.SetParent(null);
        }
    }
}

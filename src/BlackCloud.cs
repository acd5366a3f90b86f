/*
 * An enemy that sets off its DeathCloud whenever it takes a hit, or when it attacks within 128
 * units of the player, and stops the cloud before running the base death.
 */
using UnityEngine;

public class BlackCloud : Enemy
{
    public DeathCloud deathCloud;

    public override void takeHit(float damage, float power, Vector2 sourcePos, bool setInvul, bool ignoreInvul = false, GameObject overrideHitEffect = null, bool hitByPlayer = true)
    {
        base.takeHit(damage, power, sourcePos, setInvul, ignoreInvul, overrideHitEffect, hitByPlayer);

        deathCloud.activate();
    }

    public override void die()
    {
        deathCloud.stop();
        base.die();
    }

    protected override void attack()
    {
        // Distance is measured in 2D, so at 128 units or more the attack runs without the cloud.
        if (Vector2.Distance(transform.position, Crumb.Main.transform.position) < 128)
        {
            deathCloud.activate();
        }

        base.attack();
    }
}

/*
 * fire flashes the ability indicator, marks the ability used this frame and passes the player's
 * aim to shoot, which spawns a projectile at the gun and plays the Shoot sound there.
 */
using UnityEngine;

/// <summary>
/// Fires one projectile along the aim at enemies and hazards.
/// </summary>
public class Gun : PlayerAbility
{
    public float projectileSpeed = 1000;

    public virtual void fire()
    {
        PlayerAbilityFlash.Main.playFlash();
        activatedThisFrame = true;

        shoot(PlayerController.Main.getDir());
    }

    protected void shoot(float angle)
    {
        // Mask with the Enemy and Hazard layer bits set, handed to the projectile as its targets.
        int targets = (1 << LayerMask.NameToLayer("Enemy")) | (1 << LayerMask.NameToLayer("Hazard"));
        Instantiate(ObjectPrefabs.Main.projectile, transform.position, Quaternion.identity).fire(targets, angle, projectileSpeed);
        DarkTonic.MasterAudio.MasterAudio.PlaySound3DAtVector3AndForget("Shoot", transform.position);
    }
}

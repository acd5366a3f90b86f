using UnityEngine;

/// <summary>
/// Charges valueRange while held; on release fires one projectile plus one per whole point of
/// charge, fanned around the aim, and starts again from empty.
/// </summary>
public class BurstGun : Gun
{
    public float chargeRate = 4;
    public float spread = 30;

    // --------------------------
    //       BUILT IN METHODS
    // --------------------------
    void Start()
    {
        valueRange.Value.min = 0;
    }

    public void charge(float amount)
    {
        activatedThisFrame = true;
        valueRange.Value.min = Mathf.Clamp(valueRange.Value.min + amount * chargeRate, 0, valueRange.Value.max);
    }

    public override void fire()
    {
        PlayerAbilityFlash.Main.playFlash();
        activatedThisFrame = true;

        // E.g. a charge of 3.5 fires 4 shots spread evenly over the fan.
        int shots = 1 + (int)valueRange.Value.min;
        float angle = PlayerController.Main.getDir();
        for (int i = 0; i < shots; i++)
        {
            shoot(shots == 1 ? angle : angle - spread / 2 + spread * i / (shots - 1));
        }

        valueRange.Value.min = 0;
    }
}

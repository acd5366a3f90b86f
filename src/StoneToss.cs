/*
 * Charges a stone throw in the ability's current value, scaled by Needle knowledge and clamped to
 * the maximum. When the charge reaches the maximum, Update spends one stamina and starts the toss.
 * After a quarter second of real time the toss spawns a randomly rotated stone 32 units out along
 * the aim and kicks it with the fixed power, whatever the charge.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StoneToss : PlayerAbility
{
    public float chargeAdjust = 1;
    public Chunk stonePrefab;

    Chunk stone;

    public float power;

    // --------------------------
    //       BUILT IN METHODS
    // --------------------------
    void Start()
    {
        resetCharge();
    }

    void Update()
    {
        if (valueRange.Value.min == valueRange.Value.max)
        {
            Crumb.Main.stats.spendStamina(1);
            toss();
            // Resetting right away stops Update from starting a second toss during the wait.
            resetCharge();
        }
    }

    public void charge(float amount)
    {
        activatedThisFrame = true;
        // Each Needle adds one to the multiplier, so amount 1 with two Needles adds 3.
        valueRange.Value.min = Mathf.Clamp(valueRange.Value.min + (amount * (1 + PlayerKnowledge.Main.getQuantity(Knowledge.Name.Needle))), 0, valueRange.Value.max);
    }

    public void resetCharge()
    {
        valueRange.Value.min = 0;
    }

    public float getCharge()
    {
        return valueRange.Value.min * chargeAdjust;
    }

    public void toss()
    {
        PlayerAbilityFlash.Main.playFlash();
        StartCoroutine(runToss());
    }

    IEnumerator runToss()
    {
        yield return new WaitForSecondsRealtime(0.25f);

        stone = Instantiate(stonePrefab, Ju.PolarOffset(transform.position, 32, PlayerController.Main.getDir()), Quaternion.Euler(0, 0, Ju.Random(0, 360)));
        stone.rB.AddForce(PlayerController.Main.getVectorDir() * power, ForceMode2D.Impulse);
        resetCharge();
    }
}

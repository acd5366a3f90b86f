/*
 * Charges and fires the rocket ability, with the charge stored in the ability's current value.
 * chargeRocket adds to the charge, scaled by Needle knowledge and clamped to the maximum. burst
 * waits a fifth of a second in real time and then a physics step, launches the player along the
 * aim, spawns the blast and plays its sound. Update keeps the Charging animation on while any
 * charge remains.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Rocket : PlayerAbility
{
    public float chargeAdjust = 1;
    public Animator anim;

    // --------------------------
    //       BUILT IN METHODS
    // --------------------------
    void Start()
    {
        resetCharge();
    }

    void Update()
    {
        setAnim();
    }

    public void chargeRocket(float amount)
    {
        activatedThisFrame = true;
        // Each Needle adds one to the multiplier, so amount 2 with one Needle adds 4.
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

    public void burst()
    {
        PlayerAbilityFlash.Main.playFlash();
        StartCoroutine(runBurst());
    }

    IEnumerator runBurst()
    {
        active = true;
        yield return new WaitForSecondsRealtime(0.2f);
        // Waiting for the fixed update lines up the launch with the physics step.
        yield return new WaitForFixedUpdate();
        // Above half of full charge the launch is a turbo, otherwise a jump; both use a strength
        // of 1 plus the charge plus 0.25 per Money.
        if (valueRange.Value.ratio() > 0.5f)
        {
            Crumb.Main.turbo(PlayerController.Main.getVectorDir(), Vector2.zero, 1 + valueRange.Value.min + 0.25f * PlayerKnowledge.Main.getQuantity(Knowledge.Name.Money));
        }
        else
        {
            Crumb.Main.jump(PlayerController.Main.getVectorDir(), Vector2.zero, 1 + valueRange.Value.min + 0.25f * PlayerKnowledge.Main.getQuantity(Knowledge.Name.Money));
        }

        Instantiate(EffectPrefabs.Main.rocketBlast, transform.position, Quaternion.identity);
        DarkTonic.MasterAudio.MasterAudio.PlaySound("RocketExplosion");
        active = false;
    }

    void setAnim()
    {
        anim.SetBool("Charging", valueRange.Value.min != 0);
    }
}

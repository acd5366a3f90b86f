/*
 * Runs a flight mode. fly toggles it, turning flight on after a quarter second of real time, or
 * ending it at once if it is already on. Each flap plays a sound, gives a minimum jump along the
 * aim scaled by effectiveness, and counts one. endFlap ends flight once the flaps reach the
 * maximum, and Update mirrors the active state into the Flying animation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using DarkTonic.MasterAudio;

public class Wings : PlayerAbility
{
    public float effectiveness = 1;
    public SpriteRenderer sR;
    public Animator anim;

    // --------------------------
    //       BUILT IN METHODS
    // --------------------------
    void Start()
    {
        endFlight();
    }

    void Update()
    {
        anim.SetBool("Flying", active);
    }

    public bool fly()
    {
        if (active)
        {
            endFlight();
            return false;
        }

        PlayerAbilityFlash.Main.playFlash();
        StartCoroutine(runFly());

        return true;
    }

    IEnumerator runFly()
    {
        yield return new WaitForSecondsRealtime(0.25f);

        sR.enabled = true;
        active = true;
        // The flap count restarts at zero for each new flight.
        valueRange.Value.min = 0;
    }

    public void endFlight()
    {
        sR.enabled = false;
        active = false;

        // Also cancels any scheduled Invoke of endFlight.
        CancelInvoke("endFlight");
    }

    public void flap()
    {
        MasterAudio.PlaySound("Flaps");
        Crumb.Main.minJump(PlayerController.Main.getVectorDir(), Vector2.zero, effectiveness);
        valueRange.Value.min++;
    }

    public void endFlap()
    {
        if (valueRange.Value.min >= valueRange.Value.max)
        {
            endFlight();
        }
    }
}

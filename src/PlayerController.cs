using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reads the player's input and drives Crumb and the ability in slot 0. Sits on the Crumb object,
/// so its transform is the player's.
/// </summary>
public class PlayerController : MonoBehaviour
{
    public static PlayerController Main;

    public bool disabled;
    public bool hasHadAnAbility;

    public PointerArrow pointerArrow;

    // The ability slots; an entry may be empty. AbilityWindow fills slot 0.
    public List<PlayerAbility> abilities = new List<PlayerAbility>() { null };

    public PlayerRopeController ropeController;
    public Airdash airdash;
    public Slicer slicer;
    public Rocket rocket;
    public Wings wings;
    public StoneToss stoneToss;
    public Gun gun;
    public RicochetTeleport ricochetTeleport;
    public BurstGun burstGun;

    public float resetDelay = 2;

    // Set when a press of "Ability" started a charge, so the release uses it.
    bool charging;
    bool rocketFired;

    // --------------------------
    //       BUILT IN METHODS
    // --------------------------
    void Awake()
    {
        Main = this;
    }

    void Update()
    {
        // A spent rocket's charge clears once its burst is over, as the burst reads it.
        if (rocketFired && !rocket.active)
        {
            rocket.resetCharge();
            rocketFired = false;
        }

        if (disabled || Time.timeScale == 0)
            return;

        jumping();
        useAbility();
    }

    void FixedUpdate()
    {
        if (disabled || Time.timeScale == 0)
            return;

        float h = Input.GetAxis("Horizontal");
        if (h != 0)
            Crumb.Main.move(new Vector2(h, 0));
    }

    void jumping()
    {
        Crumb c = Crumb.Main;

        if (freeToMove())
        {
            // Within coyote time (ground or wall) a full jump, otherwise an extra jump.
            if (Input.GetButtonDown("Jump"))
            {
                if (c.canStillJump > 0)
                    c.jump(getVectorDir(), Vector2.zero);
                else
                    c.extraJump(getVectorDir(), Vector2.zero);
            }
            else if (Input.GetButton("Jump"))
            {
                c.extendJump(getVectorDir());
            }

            if (!c.grounded && Input.GetAxis("Horizontal") != 0)
                c.midAirControl();
        }

        // Letting go ends the jump's extension.
        if (Input.GetButtonUp("Jump"))
            c.setCanExtendJump(false);

        if (c.onWall && !c.grounded)
            c.wallFall();
        else if (Input.GetButton("Jump"))
            c.slowFall();
        else
            c.setGravity(false);
    }

    void useAbility()
    {
        PlayerAbility ability = abilities[(int)PlayerAbilityType.Teleport];
        if (!ability)
            return;

        Vector2 cursor = PlayerCursor.Main.transform.position;
        bool press = Input.GetButtonDown("Ability");
        bool held = Input.GetButton("Ability");
        // A charge or rope still on once Ability is no longer held (let go while time stood still) ends as a release.
        bool release = Input.GetButtonUp("Ability") || !held && (charging || ropeController.active);

        // Releases first, so a press and release in one frame still ends what it began.
        if (release)
        {
            if (ability == ropeController && ropeController.active)
                ropeController.detachRope();
            else if (charging && ability == rocket)
            {
                rocket.burst();
                rocketFired = true;
                spend();
            }
            else if (charging && ability == burstGun)
            {
                burstGun.fire();
                spend();
            }
            else if (ability == stoneToss)
                stoneToss.resetCharge();
            charging = false;
        }

        if (held && charging)
        {
            if (ability == rocket)
                rocket.chargeRocket(Time.deltaTime);
            else if (ability == stoneToss && Crumb.Main.stats.stamina.min > 0)
                stoneToss.charge(Time.deltaTime);
            else if (ability == burstGun)
                burstGun.charge(Time.deltaTime);
        }

        if (!press)
            return;

        // Ending the ricochet throw or a flight is free; every other use needs one stamina.
        if (ability == ricochetTeleport && ricochetTeleport.ballOut)
        {
            ricochetTeleport.end();
            return;
        }
        if (ability == wings && wings.active)
        {
            wings.endFlight();
            return;
        }
        if (Crumb.Main.stats.stamina.min <= 0)
            return;

        if (ability == ropeController)
        {
            if (ropeController.setRope(cursor)) spend();
        }
        else if (ability == airdash)
        {
            if (airdash.dash()) spend();
        }
        else if (ability == slicer)
        {
            if (slicer.slice(cursor)) spend();
        }
        else if (ability == wings)
        {
            if (wings.fly()) spend();
        }
        else if (ability == ricochetTeleport)
        {
            if (ricochetTeleport.fire()) spend();
        }
        else if (ability == gun)
        {
            gun.fire();
            spend();
        }
        else
        {
            // Rocket, stone toss and burst gun charge while held; the stone toss charges only while
            // stamina is left and spends its own when it throws at full charge.
            charging = true;
        }
    }

    void spend()
    {
        Crumb.Main.stats.spendStamina(1);
    }

    public float getDir()
    {
        return pointerArrow.angle;
    }

    public Vector2 getVectorDir()
    {
        return Ju.AngleToVector(getDir()).normalized;
    }

    /// <summary>
    /// Not while disabled, dashing, slicing or on the rope.
    /// </summary>
    public bool freeToMove()
    {
        return !disabled && !airdash.active && !slicer.active && !ropeController.active;
    }

    /// <summary>
    /// Ends what an ability is doing before the area ends, so nothing carries into the next scene.
    /// </summary>
    public void transitioning()
    {
        if (ropeController.active)
            ropeController.detachRope();
        if (wings.active)
            wings.endFlight();
        ricochetTeleport.end();
        // A throw pressed but not yet made is dropped, so the next area throws as before.
        ricochetTeleport.StopAllCoroutines();
        ricochetTeleport.ballOut = false;
        charging = false;
    }

    public void die()
    {
        disabled = true;
        StartCoroutine(resetAfterDeath());
    }

    IEnumerator resetAfterDeath()
    {
        // Real time, so the freeze on the killing hit does not stretch the wait.
        yield return new WaitForSecondsRealtime(resetDelay);
        Reset();
    }

    /// <summary>
    /// A fresh run from Home: stats, knowledge, ability slots and loop state cleared, everything the
    /// victory or a death turned off back on, the score panel hidden.
    /// </summary>
    public void Reset()
    {
        transitioning();
        gameObject.SetActive(true);
        Crumb.Main.Reset();
        PlayerKnowledge.Main.Reset();

        for (int i = 0; i < abilities.Count; i++)
            abilities[i] = null;
        AbilitiesGUI.Main.refreshImages();
        hasHadAnAbility = false;

        PlayerCursor.Main.gameObject.SetActive(true);
        pointerArrow.gameObject.SetActive(true);
        CameraController.Main.enabled = true;
        enabled = true;
        disabled = false;

        ScorePanel.Main.silverContainer.SetActive(false);
        ScorePanel.Main.timeContainer.SetActive(false);
        ScorePanel.Main.scoreContainer.SetActive(false);
        LoopController.Main.reset();
        AreaController.Main.goHome();
    }
}

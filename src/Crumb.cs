/*
 * Crumb is the player's body, and Awake publishes it as Crumb.Main for the other scripts. Update
 * does nothing while paused or while the player controller is disabled. It also skips the wall,
 * extra-jump and timing checks while turboing. Jumps go through jump, which calls minJump for the
 * impulse. jump then allows extendJump to keep adding force until the extend budget runs out.
 * extraJump spends stored charges, and turbo is a jump plus a coroutine that hits enemies it
 * passes through. checkFalling builds up a fall amount, which recentlyGrounded and recentlyOnWall
 * compare against the threshold to deal fall damage. Reset restores the base stats and flags for a
 * new run.
 */
using UnityEngine;
using System.Collections.Generic;
using DarkTonic.MasterAudio;
using System.Collections;

using MEC;

public class Crumb : Entity
{
    public static Crumb Main;

    public List<RaycastHit2D> leftWalls = new List<RaycastHit2D>();
    public List<RaycastHit2D> rightWalls = new List<RaycastHit2D>();
    public ParticleSystem wallDustPS;
    public ParticleSystem trailPS;
    public PlayerStretchAndSquash playerStretchAndSquash;
    public Stainer stainer;
    public AudioListener audioListener;

    public bool onWall;
    public float jumpPower;
    public IntRange extraJumps;
    public float canStillJump;
    public float timeSinceJump;

    public FloatRange extendJumpAmount;
    public bool canExtendJump;

    public float airMobility;
    public float defaultGravity;
    public float reducedGravity;

    public bool turboing;
    IEnumerator jumpExtender;
    IEnumerator midAirController;
    IEnumerator turboController;

    public bool movingLeft;
    public bool facingLeft;

    private void Awake()
    {
        Main = this;
    }

    protected override void Update()
    {
        if (Time.timeScale == 0 || PlayerController.Main.disabled)
            return;

        base.Update();

        if (!turboing)
        {
            checkWalls();
            checkExtraJumps();
            checkTimeSinceJump();
        }

        setAnim();
    }

    protected override void checkGrounded()
    {
        base.checkGrounded();

        // This is the coyote-time window. While grounded with canJump set, it stays at 0.25.
        // Otherwise it drops by deltaTime each frame and is clamped at 0, so at 60 fps a jump is
        // still allowed for about 15 frames after leaving the ground.
        canStillJump = Mathf.Clamp((!grounded || !canJump ? canStillJump -= Time.deltaTime : 0.25f), 0, 0.25f);
    }

    protected void checkWalls()
    {
        bool wasOnWall = onWall;

        leftWalls.Clear();
        for (int i = 0; i < leftWallChecks.Count; i++)
        {
            // Each probe casts 8 units. A normal with y at or below -0.2 faces mostly downward,
            // like a ceiling with y = -1, so it is not counted as a wall.
            RaycastHit2D hit = Physics2D.Raycast(leftWallChecks[i].position, Vector2.left, 8, Ju.AllGroundLayers());
            if (hit && hit.normal.y > -0.2f)
                leftWalls.Add(hit);
        }

        rightWalls.Clear();
        for (int i = 0; i < rightWallChecks.Count; i++)
        {
            RaycastHit2D hit = Physics2D.Raycast(rightWallChecks[i].position, Vector2.right, 8, Ju.AllGroundLayers());
            if (hit && hit.normal.y > -0.2f)
                rightWalls.Add(hit);
        }

        onWall = leftWalls.Count > 0 || rightWalls.Count > 0;
        // Touching a wall refills the coyote window just as standing on ground does.
        if (onWall && canJump)
            canStillJump = 0.25f;

        ParticleSystem.EmissionModule em = wallDustPS.emission;
        if (onWall)
            em.rateOverTime = 32;
        else
            em.rateOverTime = 0;

        // The fall-damage check and the landing sound run only on the frame the wall contact
        // starts, not every frame it lasts.
        if (!wasOnWall && onWall)
            recentlyOnWall();

    }

    protected void checkExtraJumps()
    {
        // extraJumps.cap() is applied whenever Crumb is grounded or on a wall. extraJump only ever
        // spends extraJumps.min.
        if (grounded || onWall)
            extraJumps.cap();
    }

    protected void checkTimeSinceJump()
    {
        // Any surface contact resets this timer, so extraJump's 0.25 s requirement counts from the
        // last time Crumb was grounded or on a wall, or from the last jump.
        if (grounded || onWall)
            timeSinceJump = 0;
        else
        {
            timeSinceJump += Time.deltaTime;
        }
    }

    public void setCanExtendJump(bool on)
    {
        canExtendJump = on;
    }

    public void extendJump(Vector2 dir)
    {
        if (!canExtendJump)
            return;

        // Only one extension step can be pending at a time. A newer call replaces the older step.
        if (jumpExtender != null)
            StopCoroutine(jumpExtender);

        StartCoroutine(jumpExtender = jumpExtendCoroutine(dir));
    }
    IEnumerator jumpExtendCoroutine(Vector2 dir)
    {
        // Waiting for the physics step makes the force apply in FixedUpdate.
        yield return new WaitForFixedUpdate();

        // Each Money count adds 25% to the force, so 2 Money gives 1.5 times the force.
        rB.AddForce((dir.normalized * extendJumpAmount.min *(1 + 0.25f * PlayerKnowledge.Main.getQuantity(Knowledge.Name.Money))), ForceMode2D.Force);
        // Each call drains 1000 × deltaTime from the budget. jump calls cap() on extendJumpAmount
        // and Reset sets its max to 1100, so at 60 fps it takes about 66 calls before the budget
        // goes negative and extending turns off until the next jump.
        extendJumpAmount.min -= 1000 * Time.deltaTime;

        if (extendJumpAmount.min < 0)
            setCanExtendJump(false);
    }

    public void turbo(Vector2 dir, Vector2 currentVelocity, float effectiveness)
    {
        // Clearing the coyote window means the turbo cannot be followed straight away by a
        // grounded jump.
        canStillJump = 0;
        jump(dir, currentVelocity, effectiveness);

        if (turboController != null)
            StopCoroutine(turboController);

        // The damage coroutine starts only while Crumb has health. An earlier one is stopped first
        // so its layer restore cannot overlap the new run.
        if (stats.health.min > 0)
            StartCoroutine(turboController = turboCoroutine());
    }
    IEnumerator turboCoroutine()
    {
        gameObject.layer = LayerMask.NameToLayer("TurboPlayer");
        turboing = true;

        while(rB.velocity.magnitude > 500)
        {
            RaycastHit2D[] hits;
            // Sweeping from prevPos to the current position catches enemies passed through within
            // a single frame, not just ones overlapping at the end of it.
            hits = Physics2D.LinecastAll(prevPos, transform.position, (1 << LayerMask.NameToLayer("Enemy")));
            foreach (RaycastHit2D h in hits)
            {
                Enemy e = h.transform.GetComponent<Enemy>();
                if (e)
                    e.takeHit(1, 500, prevPos, false, false, null, true);
            }

            yield return null;
        }

        turboing = false;
        gameObject.layer = LayerMask.NameToLayer("Player");
    }

    public void minJump(Vector2 dir, Vector2 currentVelocity, float effectiveness = 1)
    {
        // Velocity is replaced, not added to. This lets the caller decide how much momentum
        // carries over, and Enemy clears the y component before it calls in.
        rB.velocity = currentVelocity;
        rB.AddForce(dir.normalized * jumpPower * effectiveness, ForceMode2D.Impulse);

        MasterAudio.PlaySound("Jump");
    }

    public void jump(Vector2 dir, Vector2 currentVelocity, float effectiveness = 1f)
    {
        if (dead)
            return;

        minJump(dir, currentVelocity, effectiveness);

        setCanExtendJump(true);
        extendJumpAmount.cap();

        // canJump is false for 0.25 s and the coroutine also clears canStillJump, which stops the
        // same press from firing a second grounded jump.
        StartCoroutine(disableCanJump(0.25f));
        timeSinceJump = Time.deltaTime;

        spawnDust();
    }

    public void extraJump(Vector2 dir, Vector2 currentVelocity, float effectiveness = 0.75f)
    {
        // An extra jump needs a stored charge and at least 0.25 s since the last jump or surface
        // contact. By default it is 0.75 as strong as a normal jump.
        if (extraJumps.min <= 0 || timeSinceJump < 0.25f)
            return;

        extraJumps.min -= 1;
        jump(dir, currentVelocity, effectiveness);
    }

    IEnumerator disableCanJump(float t)
    {
        canStillJump = 0;
        canJump = false;
        yield return new WaitForSeconds(t);
        canJump = true;
    }

    public override bool freeToMove()
    {
        return PlayerController.Main.freeToMove();
    }

    void spawnDust()
    {
        // On a surface, pooled dust is used. In the air, an air-dust prefab is instantiated. Both
        // are rotated to getDir() − 90 and placed 8 units below the centre.
        if (grounded || onWall)
        {
            PoolController.SpawnRandomParticle("JumpDust", transform.position + new Vector3(0, -8), Quaternion.Euler(0, 0, PlayerController.Main.getDir() - 90));
        }
        else
        {
            Instantiate(EffectPrefabs.Main.airDustParticle, transform.position + new Vector3(0, -8), Quaternion.Euler(0, 0, PlayerController.Main.getDir() - 90));
        }
    }

    public void gainStamina(int n)
    {
        stats.gainStamina(n);
    }

    void setAnim()
    {
        // Facing stays frozen during airdash or slicing.
        if (canChangeFacing())
        {
            // When airborne against a wall, Crumb faces away from it: a wall on the right makes it
            // face left.
            if (onWall && !grounded)
                facingLeft = rightWalls.Count > 0;
            else
                facingLeft = PlayerCursor.Main.transform.position.x < transform.position.x;
        }

        movingLeft = rB.velocity.x < 0;
        anim.SetBool("MovingLeft", movingLeft);
        anim.SetBool("FacingLeft", facingLeft);

        anim.SetBool("Grounded", grounded);
        anim.SetBool("OnWall", onWall);

        anim.SetBool("Moving", rB.velocity.x != 0);
        anim.SetBool("Dashing", PlayerController.Main.airdash.active);
        anim.SetBool("Slicing", PlayerController.Main.slicer.active);
        anim.SetFloat("YSpeed", rB.velocity.y);
    }
    bool canChangeFacing()
    {
        return !PlayerController.Main.airdash.active && !PlayerController.Main.slicer.active;
    }

    protected override void checkFalling()
    {
        // Fall accumulation drains fast whenever falling stops, and only builds past 50 units/s
        // downward; per-frame gain uses speed capped at 250, the total is capped at 1.1 times the
        // threshold.
        if (grounded || onWall || rB.velocity.y > 0 || PlayerController.Main.ropeController.active)
            fallingAmount.min = Mathf.Max(0, fallingAmount.min -= (Time.deltaTime * 50000));
        else
        {
            if (rB.velocity.y < -50)
            {
                // At 60 fps, falling at 400 units/s adds min(400, 250) × 1/60 × 64 ≈ 267 per
                // frame. With Reset's threshold of 30000, damage is reached after about 113
                // frames. The cap is 33000, and the 50000/s drain empties it in about 0.66 s.
                fallingAmount.min = Mathf.Min(fallingAmount.min += (Mathf.Min(Mathf.Abs(rB.velocity.y), 250)) * Time.deltaTime * 64f, fallingAmount.max * 1.1f);
            }
        }
    }

    public void midAirControl()
    {
        if (midAirController != null)
            StopCoroutine(midAirController);

        midAirController = midAirControlCoroutine();
        StartCoroutine(midAirController);
    }

    IEnumerator midAirControlCoroutine()
    {
        yield return new WaitForFixedUpdate();
        // Like extendJump, this waits for the physics step and replaces any pending step, so at
        // most one air-control force is queued.
        rB.AddForce(PlayerController.Main.getVectorDir() * airMobility, ForceMode2D.Force);
    }

    public void slowFall()
    {
        setGravity(true);
    }

    public void wallFall()
    {
        setGravity(true, 0.25f);
    }

    public void setGravity(bool reduced, float reductionAdjust = 1)
    {
        if (PlayerController.Main.airdash.active || PlayerController.Main.slicer.active)
            return;

        // Reduced gravity applies only while moving downward, so rising is not made floatier.
        // wallFall gives 50 × 0.25 = 12.5 from Reset's values. Airdash and slicing leave gravity
        // unchanged.
        rB.gravityScale = (reduced && rB.velocity.y < 0) ? reducedGravity * reductionAdjust : defaultGravity;
    }

    protected override void recentlyGrounded()
    {
        checkFallingDamage();

        PoolController.SpawnRandomParticle("Dust", feet[0].position, new Quaternion());
        playerStretchAndSquash.landingSquash();
        MasterAudio.PlaySound("SoftThuds");
    }

    protected void recentlyOnWall()
    {
        checkFallingDamage();
        MasterAudio.PlaySound("SoftThuds");
    }

    protected void checkFallingDamage(Vector2 groundHitPos = new Vector2())
    {
        // The fall amount is compared with Crumb.Main's threshold. Once reached it is cleared
        // before the hit, so one fall deals damage only once.
        if (fallingAmount.min >= Main.fallingAmount.max)
        {
            fallingAmount.min = 0;
            // ignoreInvul is true so fall damage lands even during invulnerability. A default,
            // all-zero position means the feet position is used as the hit source.
            takeHit(1, 10, groundHitPos == new Vector2() ? (Vector2)feet[0].position : groundHitPos, true, true, null, false);
        }
    }

    public void OnCollisionEnter2D(Collision2D collision)
    {
        if (PlayerController.Main.disabled)
            return;

        Chunk c = collision.gameObject.GetComponent<Chunk>();
        // Only contacts above Crumb's centre are handled here, meaning things landing on it from
        // above.
        if (collision.contacts[0].point.y > transform.position.y)
        {
            // A dangerous chunk damages Crumb when Crumb has no HardHat and is lower than the
            // chunk's centre minus half its radius.
            if (c && c.isDangerous() && PlayerKnowledge.Main.getQuantity(Knowledge.Name.HardHat) == 0 && transform.position.y < c.transform.position.y - (c.radius / 2))
            {
                takeHit(1, 10, collision.contacts[0].point, true, false, null, false);
                return;
            }

            // Impacts faster than 400 spawn a splatter where a linecast toward the other body
            // meets chunk layers.
            if (collision.relativeVelocity.magnitude > 400)
            {
                RaycastHit2D hitGround = Physics2D.Linecast(transform.position, collision.transform.position, Ju.ChunkLayers());
                if (hitGround)
                {
                    Instantiate(EffectPrefabs.Main.hitSplatter2, hitGround.point, Quaternion.Euler(0, 0, PlayerController.Main.getDir() + 90));
                }
            }
        }
    }

    public override void takeHit(float damage, float power, Vector2 sourcePos, bool setInvul, bool ignoreInvul = false, GameObject overrideHitEffect = null, bool hitByPlayer = true)
    {
        // Hits are ignored during invulnerability unless they are told to bypass it. They are also
        // ignored while the controller is disabled, while invincible, or once health is already at
        // zero or below.
        if ((!ignoreInvul && invulnerable) || PlayerController.Main.disabled || stats.invincible || stats.health.min <= 0)
            return;

        CameraController.Main.flashDamageScreen();
        TimeController.Main.freezeTime();

        Timing.RunCoroutine(_releaseSilver().CancelWith(gameObject));

        if (PlayerKnowledge.Main.getQuantity(Knowledge.Name.BlackEye) > 0)
            stats.gainStamina(stats.stamina.max - stats.stamina.min);

        base.takeHit(damage, power, sourcePos, setInvul, ignoreInvul, overrideHitEffect, hitByPlayer);
    }

    protected override void playHitSound()
    {
        MasterAudio.PlaySound("PlayerHit");
    }

    protected IEnumerator<float> _releaseSilver()
    {
        yield return 0;
        // This uses integer division. With 30 silver and 1 HiddenSavings, 30 / 3 = 10 pieces are
        // removed. With 1 silver, nothing is removed.
        int numBits = PlayerSilver.Main.amount / (2 + PlayerKnowledge.Main.getQuantity(Knowledge.Name.HiddenSavings));
        PlayerSilver.Main.removeSilver(numBits);

        // Each GimpMask spawns 2 more pieces than were removed from the total.
        numBits += PlayerKnowledge.Main.getQuantity(Knowledge.Name.GimpMask) * 2;
        
        for (int i = 0; i < numBits; i++)
        {
            PieceOfSilver p = Instantiate(ObjectPrefabs.Main.pieceOfSilver, transform.position, Quaternion.identity);
            Vector2 vel = new Vector2(Ju.Random(-0.5f, 0.5f), Ju.Random(0.25f, 1f));
            p.launch(vel, Ju.Random(300, 800));
        }
    }

    protected override void setInvulnerability()
    {
        // Invulnerability length is 1 plus 4 per Collar, so 2 Collars give 9.
        Timing.RunCoroutine(_invulnerabilityRoutine(1 + PlayerKnowledge.Main.getQuantity(Knowledge.Name.Collar) * 4).CancelWith(gameObject));
    }

    public override void die()
    {
        Instantiate(EffectPrefabs.Main.playerDeathSplatter, transform.position, Quaternion.identity);
        MasterAudio.PlaySound("PlayerDie");
        PlayerController.Main.die();
        base.die();
    }

    public void toggleTrailPS()
    {
        // Turning the object off and back on restarts the trail from the current position.
        trailPS.gameObject.SetActive(false);
        trailPS.gameObject.SetActive(true);
    }

    public void Reset()
    {
        stats.health.min = stats.health.max = 5;
        stats.stamina.min = stats.stamina.max = 5;
        stats.staminaRegenTime.min = stats.staminaRegenTime.max = 2;

        moveSpeed = 650;
        airMoveSpeed = 500;
        fallingAmount = new FloatRange(0, 30000);

        jumpPower = 375;
        extraJumps.min = extraJumps.max = 0;
        extendJumpAmount.max = 1100;
        airMobility = 300;
        defaultGravity = 80;
        reducedGravity = 50;

        // Crumb is marked grounded and able to jump, its velocity is cleared, and its layer is
        // restored. This means a turbo or death interrupted by Reset leaves nothing behind.
        grounded = true;
        canJump = true;
        invulnerable = false;
        stats.invincible = false;
        rB.velocity = Vector2.zero;
        sR.color = Color.white;
        audioListener.enabled = true;
        anim.enabled = true;
        dead = false;
        stainer.cleanStains();
        turboing = false;

        gameObject.layer = LayerMask.NameToLayer("Player");
    }
}

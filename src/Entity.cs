using UnityEngine;
using System.Collections.Generic;
using DarkTonic.MasterAudio;

using MEC;

/// <summary>
/// Base of everything that moves, gets hit and dies: Crumb and the enemies.
/// </summary>
public class Entity : MonoBehaviour
{
    [System.Serializable]
    public class Stats
    {
        // min is the current value, max the cap.
        public IntRange health = new IntRange(1, 1);
        public IntRange stamina = new IntRange(0, 0);
        public FloatRange staminaRegenTime = new FloatRange(2, 2);
        public bool invincible;
        public float totalDamageTaken;

        public void healDamage(int n)
        {
            health.min = Mathf.Clamp(health.min + n, 0, health.max);
        }
        public void gainStamina(int n)
        {
            stamina.min = Mathf.Clamp(stamina.min + n, 0, stamina.max);
        }
        public void spendStamina(int n)
        {
            stamina.min = Mathf.Clamp(stamina.min - n, 0, stamina.max);
        }
    }

    public Rigidbody2D rB;
    public SpriteRenderer sR;
    public Animator anim;
    public Collider2D entityCollider;
    public Stats stats = new Stats();

    public List<Transform> feet = new List<Transform>();
    public List<Transform> leftWallChecks = new List<Transform>();
    public List<Transform> rightWallChecks = new List<Transform>();

    public bool grounded;
    public bool canJump = true;
    public bool invulnerable;
    public bool dead;

    public float moveSpeed;
    public float airMoveSpeed;
    // Fall accumulated so far (min) against the amount that hurts on landing (max).
    public FloatRange fallingAmount = new FloatRange(0, 30000);
    public Vector2 prevPos;
    public bool lastHitByPlayer;

    protected virtual void Start()
    {
        prevPos = transform.position;
    }

    protected virtual void Update()
    {
        if (Time.timeScale == 0 || dead)
            return;

        bool wasGrounded = grounded;
        checkGrounded();
        if (!wasGrounded && grounded)
            recentlyGrounded();

        checkFalling();
        regenStamina();
    }

    protected virtual void LateUpdate()
    {
        prevPos = transform.position;
    }

    /// <summary>
    /// Grounded while any foot has ground within 4 units below it.
    /// </summary>
    protected virtual void checkGrounded()
    {
        grounded = false;
        foreach (Transform f in feet)
        {
            if (Physics2D.Raycast(f.position, Vector2.down, 4, Ju.AllGroundLayers()))
            {
                grounded = true;
                break;
            }
        }
    }

    protected virtual void checkFalling()
    {
    }

    protected virtual void recentlyGrounded()
    {
    }

    /// <summary>
    /// One stamina point comes back every staminaRegenTime.max seconds while below the cap;
    /// staminaRegenTime.min counts the time down.
    /// </summary>
    void regenStamina()
    {
        if (stats.stamina.min >= stats.stamina.max)
        {
            stats.staminaRegenTime.cap();
            return;
        }

        stats.staminaRegenTime.min -= Time.deltaTime;
        if (stats.staminaRegenTime.min <= 0)
        {
            stats.gainStamina(1);
            stats.staminaRegenTime.cap();
        }
    }

    public virtual bool freeToMove()
    {
        return !dead;
    }

    /// <summary>
    /// Pushes the body along dir, at moveSpeed on the ground and airMoveSpeed in the air. An
    /// entity without feet (a flying enemy) always uses moveSpeed, the speed difficulty scales.
    /// </summary>
    public void move(Vector2 dir)
    {
        if (!freeToMove())
            return;

        rB.AddForce(dir * (grounded || feet.Count == 0 ? moveSpeed : airMoveSpeed), ForceMode2D.Force);
    }

    // A plain hit (hazards, silver): invulnerability follows.
    public void takeHit(float damage, float power, Vector2 sourcePos)
    {
        takeHit(damage, power, sourcePos, true);
    }

    public virtual void takeHit(float damage, float power, Vector2 sourcePos, bool setInvul, bool ignoreInvul = false, GameObject overrideHitEffect = null, bool hitByPlayer = true)
    {
        if ((invulnerable && !ignoreInvul) || dead)
            return;

        stats.health.min = Mathf.Max(0, stats.health.min - Mathf.CeilToInt(damage));
        stats.totalDamageTaken += damage;
        lastHitByPlayer = hitByPlayer;

        // Knocked straight away from the source.
        rB.AddForce(((Vector2)transform.position - sourcePos).normalized * power, ForceMode2D.Impulse);

        playHitSound();
        if (overrideHitEffect)
            Instantiate(overrideHitEffect, transform.position, Quaternion.identity);

        if (stats.health.min <= 0)
            die();
        else if (setInvul)
            setInvulnerability();
    }

    /// <summary>
    /// The "Die" trigger starts the death animation; an enemy's object is removed at its end by
    /// AnimationDie.die.
    /// </summary>
    public virtual void die()
    {
        dead = true;
        playDeathSound();
        if (anim)
            anim.SetTrigger("Die");
    }

    // Enemy and the player's own die play their death sounds.
    protected virtual void playDeathSound()
    {
    }

    protected virtual void playHitSound()
    {
        MasterAudio.PlaySound3DAtVector3AndForget("EnemyHit", transform.position);
    }

    protected virtual void setInvulnerability()
    {
        Timing.RunCoroutine(_invulnerabilityRoutine(0.5f).CancelWith(gameObject));
    }

    /// <summary>
    /// Invulnerable for the given seconds, shown by a half-transparent sprite.
    /// </summary>
    protected IEnumerator<float> _invulnerabilityRoutine(float seconds)
    {
        invulnerable = true;
        sR.color = new Color(1, 1, 1, 0.5f);
        yield return Timing.WaitForSeconds(seconds);
        invulnerable = false;
        sR.color = Color.white;
    }
}

/*
 * Enemy is the base for the hostile entities, including Angel and Boss. Start calls cap() on the
 * attack cooldown and then calls the overridable setDifficulty. Update acts only while the player
 * is within sightDist, counting the cooldown down and calling attack when it reaches zero.
 * FixedUpdate chases the player or brakes when out of range. Touching the player either lets the
 * player stomp the enemy or hurts the player. Death releases silver pieces linked back to the
 * spawner.
 */
using UnityEngine;
using System.Collections.Generic;

using DarkTonic.MasterAudio;

public class Enemy : Entity
{
    public float damage;
    public float power;
    public bool canBeJumpedOn;
    public float bounce;
    public float sightDist;

    public bool followsPlayer;
    public bool watchesPlayer;
    public FloatRange attackCooldown;
    public float attackSpeedAdjust = 1;

    public int silver;

    private int animSpritesIdx = 0;
    public List<Sprite> animSprites = new List<Sprite>();

    public EnemySpawn spawner;
	public AudioSource flapAS;

    protected override void Start()
    {
        attackCooldown.cap();

        setDifficulty();
    }

    protected override void Update()
    {
        // A pause, death, or a player beyond sightDist stops the turning and the cooldown, so
        // distant enemies never attack.
        if (Time.timeScale == 0 || dead)
            return;

        if (Vector2.Distance(transform.position, PlayerController.Main.transform.position) > sightDist)
            return;

        if (watchesPlayer)
            sR.flipX = PlayerController.Main.transform.position.x < transform.position.x;

        updateCooldown();
        if (attackCooldown.min == 0)
            attack();
    }

    private void FixedUpdate()
    {
        if (Time.timeScale == 0 || dead)
            return;

        if (Vector2.Distance(transform.position, PlayerController.Main.transform.position) > sightDist)
        {
            if (followsPlayer)
            {
                // Out of range, a chasing enemy halves its velocity each physics step until its
                // speed is 1 or less.
                if (rB.velocity.magnitude > 1)
                    rB.velocity /= 2;
            }
            return;
        }

        if (followsPlayer)
            move((PlayerController.Main.transform.position - transform.position).normalized);
    }

    protected virtual void setDifficulty()
    {
        moveSpeed *= DifficultyController.Main.getHazardDifficulty();
        // Move speed takes the raw hazard difficulty, while the cooldown length and animation
        // speed use the value dampened with a factor of 2.
        attackCooldown.max /= Ju.DampenStat(DifficultyController.Main.getHazardDifficulty(), 2);

        attackSpeedAdjust *= Ju.DampenStat(DifficultyController.Main.getHazardDifficulty(), 2);
    }

    protected virtual void attack()
    {
        attackCooldown.cap();
    }

    protected void updateCooldown()
    {
        // The clamp keeps min within 0..max. Update fires attack only when the value is exactly 0.
        attackCooldown.min = Mathf.Clamp(attackCooldown.min - (Time.deltaTime), 0, attackCooldown.max);
    }

    public void OnTriggerEnter2D(Collider2D collision)
    {
        if (!collision.CompareTag("Player"))
            return;

        if (!allowCollisionToDamagePlayer())
            return;

        // The player stomps when the enemy's position is below Crumb's, or at any point once the
        // enemy is dead.
        if (canBeJumpedOn && (transform.position.y < Crumb.Main.transform.position.y || dead))
        {
            // Vertical speed is cleared first so the bounce is not weakened by falling speed.
            Crumb.Main.rB.velocity = new Vector2(Crumb.Main.rB.velocity.x, 0);

            // With Promotion, the bounce becomes a turbo at 1.5 times the bounce, which also hits
            // enemies along the path.
            if (PlayerKnowledge.Main.getQuantity(Knowledge.Name.Promotion) > 0)
                Crumb.Main.turbo(Vector2.up, Crumb.Main.rB.velocity, bounce * 1.5f);
            else
                Crumb.Main.jump(Vector2.up, Crumb.Main.rB.velocity, bounce);
 
            // ignoreInvul lets every stomp land even on an invulnerable enemy.
            takeHit(1, 100, Crumb.Main.transform.position, false, true, null, true);
            return;
        }

        Crumb.Main.takeHit(damage, power, transform.position, true, false, null, false);
    }

    protected virtual bool allowCollisionToDamagePlayer()
    {
        return !PlayerController.Main.airdash.active;
    }

    public override void die()
    {
        if (dead)
            return;

        base.die();
        // A dead enemy can always be bounced on, even if it was not stompable while alive.
        canBeJumpedOn = true;

        StartCoroutine(releaseSilver());

        Crumb.Main.gainStamina(1);
    }

    System.Collections.IEnumerator releaseSilver()
    {
        // Spawning waits one frame after death.
        yield return null;
        for (int i = 0; i < silver; i++)
        {
            PieceOfSilver p = Instantiate(ObjectPrefabs.Main.pieceOfSilver, transform.position, Quaternion.identity);
            // Each piece carries the spawner and whether the player made the last hit.
            p.setEnemySpawn(spawner, lastHitByPlayer);

            Vector2 vel = new Vector2(Ju.Random(-0.65f, 0.65f), Ju.Random(0.25f, 1f));
            p.launch(vel, Ju.Random(500, 1000));
        }
    }

    protected override void playDeathSound()
    {
        MasterAudio.PlaySound3DAtVector3AndForget("EnemyDie", transform.position);
    }

	public void flap()
	{
		MasterAudio.PlaySound3DAtVector3AndForget("Flaps", transform.position);
	}

    public void setNextAnimSprite()
    {
        if (animSprites.Count == 0)
            return;

        animSpritesIdx++;
        // The index wraps to 0 after the last sprite.
        if (animSpritesIdx > animSprites.Count - 1)
            animSpritesIdx = 0;

        sR.sprite = animSprites[animSpritesIdx];
    }
}

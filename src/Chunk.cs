/*
 * Runs one falling block: it caps its speed and builds a danger level while it falls fast. That
 * level drives the comet fire effect. When the block hits a ChunkTrigger it crashes with sound,
 * dust and camera shake, and it is removed after a short delay. It also damages enemies, the
 * player and hazards it touches. ChunkController spawns these blocks and counts them through
 * numChunks and numFastChunks, and destroy lowers those counts. setThorns adds thorn hazards
 * around the block's edges.
 */
using LanteRel;
using DarkTonic.MasterAudio;
using DG.Tweening;
using PathologicalGames;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Chunk : MonoBehaviour
{
    public List<GameObject> releaseOnDeath = new List<GameObject>();

    public Rigidbody2D rB;
    public CometFire cometFire;
    public Collider2D chunkCollider;
    public Collider2D enemyHitCollider;

    public Stainable stainable;

    public int radius;

    public bool fast;
    public bool canStartRotated;
    public bool potentiallyDangerous;
    public bool alwaysDangerous;
    public bool destroysHazards;
    public bool checkForOverlap;
	public bool playerOwned;

    public float maxMagnitude = 50;
    public bool pooled = true;
    /// <summary>
    /// Downward speed the chunk must exceed before danger builds up.
    /// </summary>
    private float minMagnitude = 60;
    /// <summary>
    /// Ranges from 0 to dangerMax; it only ever changes through adjustDanger.
    /// </summary>
    private float danger;
    private float dangerMax = 2;

    private List<Thorns> thorns = new List<Thorns>();
    public int dirtPoofIdx;

	/// <summary>
	/// A crash farther than this from the player causes no camera shake.
	/// </summary>
	public float shakeMaxDist = 1024;
	public float radiusAdjust = 32;

	public int shakeMax = 30;

    void Awake()
    {
        // A chunk spawned inside a block piece ignores collisions with that piece, so it does not
        // stick or get pushed out at spawn.
        Collider2D overlap = Physics2D.OverlapPoint(transform.position, 1 << LayerMask.NameToLayer("BlockChunk") | 1 << LayerMask.NameToLayer("BlockEnemyBlockChunk"));
        if (overlap)
        {
            Physics2D.IgnoreCollision(chunkCollider, overlap);
            Physics2D.IgnoreCollision(enemyHitCollider, overlap);
        }
    }

    void Start()
    {
        if (canStartRotated && Ju.CoinFlip())
        {
            transform.eulerAngles = new Vector3(0, 0, 90);
        }

        if (checkForOverlap)
        {
            StartCoroutine(checkForOverlapRoutine());
        }
    }

    void Update()
    {
        // A chunk that has fallen well below the play area removes itself.
        if (transform.position.y < -256)
        {
            destroy();
        }

        // Keeps the direction but limits speed; for example, a velocity of (0, -80) with
        // maxMagnitude 50 becomes (0, -50).
        if (rB.velocity.magnitude > maxMagnitude)
        {
            rB.velocity = rB.velocity.normalized * maxMagnitude;
        }

        if (potentiallyDangerous)
        {
            // Danger grows by 1 per second while falling faster than 60, so it reaches the maximum
            // of 2 after two seconds. Any slower moment drains it ten times as fast.
            if (rB.velocity.y < -minMagnitude)
            {
                adjustDanger(Time.deltaTime);
            }
            else
            {
                adjustDanger(-Time.deltaTime * 10);
            }

            if (cometFire)
            {
                // The fire intensity is the danger fraction, for example 1 / 2 = 0.5 halfway to
                // the maximum.
                cometFire.set(danger / dangerMax);
            }
        }
        else
        {
            if (cometFire)
            {
                cometFire.set(0);
            }
        }
    }

    IEnumerator checkForOverlapRoutine()
    {
        Vector3 offset = (Vector2.one * radius);

        // Runs only while the chunk is above y 3800. Every 0.1 seconds it removes any other chunk
        // whose collider overlaps a square of half-width radius around this chunk.
        while (transform.position.y > 3800)
        {
            yield return new WaitForSeconds(0.1f);

            Collider2D[] colliders = Physics2D.OverlapAreaAll(transform.position - offset, transform.position + offset, 1 << LayerMask.NameToLayer("Chunk"));

            foreach (Collider2D c in colliders)
            {
                if (c.gameObject != gameObject)
                {
                    Chunk chunk = c.GetComponent<Chunk>();

                    if (chunk)
                    {
                        chunk.destroy();
                    }
                }
            }
        }
    }

    private void adjustDanger(float amount)
    {
        danger = Mathf.Clamp(danger + amount, 0, dangerMax);
    }

    public void setDangerous(bool on)
    {
        potentiallyDangerous = on;
        // The fire object is switched on for either value of on; with on false, Update sets its
        // rate to 0.
        cometFire.gameObject.SetActive(true);
    }

    public bool isDangerous()
    {
        // Needs danger at exactly dangerMax, which the clamp in adjustDanger makes reachable after
        // a sustained fast fall.
        return (potentiallyDangerous && danger == dangerMax) || alwaysDangerous;
    }

    /// <summary>
    /// Removal order: a pending delayed removal is cancelled, counts are dropped, listed children
    /// are unparented so they outlive a despawn, then the chunk returns to its pool or is destroyed
    /// if unpooled.
    /// </summary>
    private void destroy()
    {
        // A crash's delayed removal must not fire after another removal, nor hit this chunk once
        // the pool has handed it out again.
        CancelInvoke("destroy");
        // Called before the counts drop and before any despawn.
        ChunkController.Main.chunkDestroyed(this);

        foreach (GameObject g in releaseOnDeath)
        {
            g.transform.SetParent(null);
        }

        if (fast)
        {
            ChunkController.Main.numFastChunks--;

            if (pooled)
            {
                // The IsSpawned check keeps a second destroy call, from the overlap check, from
                // despawning twice; the count above still drops each time.
                if (PoolManager.Pools["FastChunk"].IsSpawned(transform))
                {
                    PoolManager.Pools["FastChunk"].Despawn(transform);
                }
            }
        }

        else
        {
            ChunkController.Main.numChunks--;

            if (pooled)
            {
                if (PoolManager.Pools["Chunk"].IsSpawned(transform))
                {
                    PoolManager.Pools["Chunk"].Despawn(transform);
                }
            }
        }

        if (stainable)
        {
            stainable.cleanStains();
        }

        if (!pooled)
        {
            // Unpooled chunks are destroyed outright after the same cleanup.
            Destroy(gameObject);
        }
    }

    public virtual void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.layer == LayerMask.NameToLayer("ChunkTrigger"))
        {
            // Casts toward the trigger along the direction of motion, no farther than the
            // trigger's position, so a crash only counts when the trigger lies ahead.
            RaycastHit2D hit = Physics2D.Raycast(transform.position, rB.velocity.normalized, Vector2.Distance(transform.position, collision.transform.position), 1 << LayerMask.NameToLayer("ChunkTrigger"));

            if (hit)
            {
                MasterAudio.PlaySound3DAtVector3AndForget("ChunkCrash", transform.position);

                Instantiate(EffectPrefabs.Main.dirtPoofs[dirtPoofIdx], hit.point, Quaternion.identity);
                // The dust puff and sound come at once, while removal waits 0.33 seconds.
                Invoke("destroy", 0.33f);

                float dist = Vector2.Distance(transform.position, Crumb.Main.transform.position);
                if (dist < shakeMaxDist)
                {
                    // Shake grows as the crash gets closer and the chunk gets larger, clamped from
                    // 1 to shakeMax. For example, with shakeMaxDist 1024, dist 512 and radius 32
                    // over 32, the result is 2. At dist 100 it is 10.24, cast down to 10.
                    CameraController.Main.shake((int)Mathf.Clamp(shakeMaxDist / dist * (radius / radiusAdjust), 1, shakeMax));
                }
            }
        }

        else
        {
            if (enemyHitCollider)
            {
                Enemy enemy = collision.GetComponent<Enemy>();
                // Enemies take hits only from chunks inside the camera view.
                if (enemy && CameraController.Main.isInCameraRect(transform.position))
                {
					enemy.takeHit(1, 500, transform.position, false, false, null, playerOwned);
                }
            }

            if (alwaysDangerous && collision.CompareTag("Player"))
            {
				Crumb.Main.takeHit(1, 500, transform.position, true);
            }

            if (destroysHazards && collision.CompareTag("Hazard"))
            {
                collision.GetComponent<Hazard>().destroy();
            }

            if (enemyHitCollider)
            {
                // After the first contact the enemy-hit collider ignores this collider, so each
                // collider is hit once.
                Physics2D.IgnoreCollision(enemyHitCollider, collision);
            }
        }
    }

    /// <summary>
    /// Places up to num thorns just outside a randomly picked edge. They sit 8 units beyond the
    /// edge and stay at least 8 units from the corners. For example, radius 32 puts a left thorn at
    /// x -40 with y between -24 and 24, rotated 90.
    /// </summary>
    public void setThorns(int num)
    {
        Vector2 newPos = Vector2.zero;
        float r = 0;

        int bounds = radius - 8;

        for (int i = 0; i < num; i++)
        {
            switch (Ju.Random(0, 3))
            {
                //L
                case 0:
                    newPos = new Vector2(-(radius + 8), Ju.Random(-bounds, bounds));
                    r = 90;
                    break;

                //T
                case 1:
                    newPos = new Vector2(Ju.Random(-bounds, bounds), radius + 8);
                    r = 0;
                    break;

                //R
                case 2:
                    newPos = new Vector2(radius + 8, Ju.Random(-bounds, bounds));
                    r = -90;
                    break;

                //B
                case 3:
                    newPos = new Vector2(Ju.Random(-bounds, bounds), -(radius + 8));
                    r = 180;
                    break;
            }

            newPos += (Vector2)transform.position;

            if (thorns.Count > 0)
            {
                // A spot within 8 units of an existing thorn is skipped, not retried, so fewer
                // than num thorns can appear.
                if (thorns.Find(a => a && Vector2.Distance(a.transform.position, newPos) <= 8))
                {
                    continue;
                }
            }

            Thorns t = Instantiate(HazardPrefabs.Main.thorns, newPos, Quaternion.Euler(0, 0, r));
            // Parenting makes the thorns move and rotate with the chunk.
            t.transform.SetParent(transform);
            thorns.Add(t);
        }
    }
}

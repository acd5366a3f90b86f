/*
 * A silver coin that is picked up on contact with the player and destroyed after duration seconds,
 * blinking for about its last four. Its collider stays off briefly after spawning. BananaHammock
 * pulls it toward the player, and SmearCampaign lets it hit enemies. Collection adds silver, a
 * second piece if CollectionPlate is held and the coin is in a Sunbeam, and counts the coin on its
 * EnemySpawn unless setEnemySpawn already counted it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PieceOfSilver : MonoBehaviour
{
    public SpriteRenderer sR;
    public Animator anim;
    public Rigidbody2D rB;
    public Collider2D coinCollider;
    public EnemySpawn enemySpawn;
    public float duration;

    // Start is called before the first frame update
    void Start() {
        anim.speed = Ju.Random(.5f, 1.5f);
        StartCoroutine(toggleCoinCollider());
        StartCoroutine(lifeTime());
    }

    void FixedUpdate()
    {
        if (Time.timeScale == 0)
            return;
        int amt = PlayerKnowledge.Main.getQuantity(Knowledge.Name.BananaHammock);
        // Range and pull both grow with the BananaHammock count. With two held, coins within 400
        // units are pulled with a force of 400.
        if (amt == 0 || Vector2.Distance(transform.position, Crumb.Main.transform.position) > 200 * amt)
            return;
        rB.AddForce((Crumb.Main.transform.position - transform.position).normalized * 200 * amt, ForceMode2D.Force);
    }

    private void OnTriggerEnter2D(Collider2D collision) {
        if (collision.CompareTag("Player")) {
            collect();
            die();
        }
    }

    private void OnCollisionEnter2D(Collision2D collision) {
        if (collision.gameObject.CompareTag("Chunk")) {
            if (collision.relativeVelocity.magnitude > 10f)
                DarkTonic.MasterAudio.MasterAudio.PlaySound3DAtVector3AndForget("Coins", transform.position);
        }
        // Any living Enemy the coin collides with takes a hit while SmearCampaign is held.
        if (PlayerKnowledge.Main.getQuantity(Knowledge.Name.SmearCampaign) > 0 && collision.gameObject.CompareTag("Enemy")) {
            Enemy e = collision.gameObject.GetComponent<Enemy>();
            if (e && !e.dead) {
                e.takeHit(1, 500, transform.position);
            }
        }
    }

    IEnumerator toggleCoinCollider() {
        // The collider stays off for four 0.1 s real-time waits, which is 0.4 s regardless of
        // timeScale.
        coinCollider.enabled = false;
        for (int i = 0; i < 4; i++) {
            yield return new WaitForSecondsRealtime(.1f);
        }
        coinCollider.enabled = true;
    }

    void collect() {
        PlayerSilver.Main.addSilver(1);
        // The extra piece needs a Sunbeam-layer collider at the coin's exact position.
        if (PlayerKnowledge.Main.getQuantity(Knowledge.Name.CollectionPlate) > 0 && Physics2D.OverlapPoint(transform.position, 1 << LayerMask.NameToLayer("Sunbeam"))) {
            PlayerSilver.Main.addSilver(1);
        }
        if (enemySpawn)
            enemySpawn.silverCollected++;
        Instantiate(EffectPrefabs.Main.sparkle, transform.position, Quaternion.identity);
    }

    public void setEnemySpawn(EnemySpawn eS, bool collectImmediately = true) {
        enemySpawn = eS;
        // With collectImmediately, the coin counts toward the spawn now and drops the reference,
        // so collect() won't count it a second time.
        if (enemySpawn && collectImmediately) {
            enemySpawn.silverCollected++;
            enemySpawn = null;
        }
    }

    public void launch(Vector2 dir, float power) {
        // The body is made Dynamic first, because the impulse would otherwise have no effect on a
        // non-dynamic body.
        rB.bodyType = RigidbodyType2D.Dynamic;
        rB.AddForce(dir * power, ForceMode2D.Impulse);
    }

    IEnumerator lifeTime() {
        yield return new WaitForSeconds(duration - 4);
        // Each pass takes 0.05 + 0.25*i seconds, which is exactly the amount i drops by, so i
        // shrinks to 0.75i - 0.05 (4, 2.95, 2.16, …). The blinks speed up and fill about the last
        // 4 seconds.
        for (float i = 4; i > 0; i -= .05f + .25f * i) {
            sR.enabled = false;
            yield return new WaitForSeconds(.05f);
            sR.enabled = true;
            yield return new WaitForSeconds(.25f * i);
        }
        die();
    }

    void die () {
        Destroy(gameObject);
    }
}

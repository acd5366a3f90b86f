/*
 * Thorns that hurt the player on contact, swap to a hit sprite when one is set, and then break
 * with a spark effect.
 */
using DarkTonic.MasterAudio;
using UnityEngine;

public class Thorns : Hazard
{
    public Sprite playerHitSprite;

    public void OnTriggerEnter2D(Collider2D collision)
    {
        if (!collision.CompareTag("Player"))
        {
            return;
        }
        if (playerHitSprite)
        {
            sR.sprite = playerHitSprite;
        }
        Crumb.Main.takeHit(1, 0, transform.position);
        destroy();
    }

    protected override void destroyEffect()
    {
        PoolController.SpawnRandomParticle("SmallSpark", transform.position);
    }
}

/*
 * The boss is an enemy whose sprite looks left or right toward Crumb while Crumb is above it.
 * Every hit it survives sets off either the death cloud or the death rain, chosen at random. die
 * uses its own dead flag and does not call the base. It slows time, disables the collider and
 * plays the explosion. It then starts a one-second MEC coroutine that swaps the thorns for the
 * victory throne and deactivates the boss. Its invulnerability routine is given 2 instead of the
 * player's formula.
 */
using UnityEngine;
using System.Collections.Generic;
using DarkTonic.MasterAudio;

using DG.Tweening;
using MEC;

public class Boss : Enemy
{
    public Sprite defaulSprite;
    public Sprite lookLeftSprite;
    public Sprite lookRightSprite;

    public ParticleSystem deathExplosion;
    public ParticleSystem rainClouds;
    public FallingStarSpawner fallingStarSpawner;
    public DeathCloud deathCloud;
    public ParticleSystem deathRain;

    public GameObject victoryThrone;
    public GameObject thorns;

    protected override void Start()
    {
        base.Start();
        DOTween.Init();
    }

    protected override void Update()
    {
        base.Update();

        Vector2 crumbPos = Crumb.Main.transform.position;
        if (crumbPos.y > transform.position.y)
        {
            if (crumbPos.x < transform.position.x)
                sR.sprite = lookLeftSprite;
            else
                sR.sprite = lookRightSprite;
        }
        else
            sR.sprite = defaulSprite;
    }

    public override void takeHit(float damage, float power, Vector2 sourcePos, bool setInvul, bool ignoreInvul = false, GameObject overrideHitEffect = null, bool hitByPlayer = true)
    {
        // This returns early before the base call, so hits taken during invulnerability never set
        // off a cloud or the rain.
        if (invulnerable)
            return;

        // The caller's flags are replaced. Every hit that gets through requests invulnerability
        // and never bypasses it.
        base.takeHit(damage, power, sourcePos, true, false, overrideHitEffect, hitByPlayer);

        // Health is checked after the base hit is applied, so the killing blow sets off neither
        // hazard.
        if (stats.health.min > 0)
        {
            if (Ju.CoinFlip())
                deathCloud.activate();
            else
                deathRain.Play();
        }
    }

    public override void die()
    {
        // Because the base die is not called, the dead flag set here is the only thing that stops
        // the sequence from running twice.
        if (dead)
            return;

        dead = true;
        // The hazards are stopped before the falling star spawner is switched off, so nothing
        // keeps attacking once the boss is beaten.
        deathCloud.stop();
        deathRain.Stop();

        fallingStarSpawner.gameObject.SetActive(false);

        TimeController.Main.setTimeScale(0.5f, 1);
        entityCollider.enabled = false;

        deathExplosion.Play();
        MasterAudio.PlaySound3DAtVector3AndForget("BossDie", transform.position);

        Timing.RunCoroutine(_setThrone());

        LoopController.Main.falling = true;
    }

    IEnumerator<float> _setThrone()
    {
        yield return Timing.WaitForSeconds(1);

        rainClouds.Play();

        deathExplosion.transform.SetParent(null);

        thorns.SetActive(false);
        victoryThrone.SetActive(true);

        gameObject.SetActive(false);
    }

    protected override void setInvulnerability()
    {
        // CancelWith stops the routine if the boss object is destroyed or deactivated partway
        // through.
        Timing.RunCoroutine(_invulnerabilityRoutine(2).CancelWith(gameObject));
    }
}

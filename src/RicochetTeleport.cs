/*
 * Throws a ball and later moves the player to it. fire flashes and marks a ball as out. After a
 * quarter second of real time it spawns the ball and kicks it along the aim, using the ability's
 * maximum value as the impulse. Update ends the throw once the ball's drag passes 2. end teleports
 * the player to the ball, carries over its velocity and destroys it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RicochetTeleport : PlayerAbility
{
    public TeleportBall teleportBallPrefab;

    TeleportBall teleportBall;
    public bool ballOut;

    // --------------------------
    //       BUILT IN METHODS
    // --------------------------
    void Update()
    {
        if (!teleportBall) return;

        // TeleportBall adds one to drag each second, so from a drag of 0 this ends the throw after
        // about two seconds.
        if (teleportBall.rB.drag > 2)
        {
            end();
        }
    }

    public bool fire()
    {
        // Only one ball may be out, counted from the press; a second fire is refused until end
        // runs.
        if (teleportBall || ballOut)
        {
            return false;
        }

        PlayerAbilityFlash.Main.playFlash();
        ballOut = true;

        StartCoroutine(runFire());

        return true;
    }

    IEnumerator runFire()
    {
        yield return new WaitForSecondsRealtime(0.25f);

        teleportBall = Instantiate(teleportBallPrefab, transform.position, Quaternion.identity);
        teleportBall.rB.AddForce(PlayerController.Main.getVectorDir() * valueRange.Value.max, ForceMode2D.Impulse);
    }

    public void end()
    {
        // During the quarter-second wait no ball exists yet, so end does nothing and ballOut stays
        // set.
        if (!teleportBall) return;

        PoolController.SpawnRandomParticle("BlackPoof", teleportBall.transform.position);
        DarkTonic.MasterAudio.MasterAudio.PlaySound3DAtVector3AndForget("Poof", teleportBall.transform.position);

        PlayerController.Main.transform.position = teleportBall.transform.position;
        Crumb.Main.fallingAmount.min = 0;
        Crumb.Main.rB.velocity = teleportBall.rB.velocity;
        Crumb.Main.canStillJump = 0;
        Destroy(teleportBall.gameObject);

        teleportBall = null;
        ballOut = false;
    }
}

using System.Collections;
using UnityEngine;

/// <summary>
/// Dashes the player along the aim until range is covered. While active Crumb leaves gravity
/// alone and enemies deal no contact damage.
/// </summary>
public class Airdash : PlayerAbility
{
    public float speed = 1200;

    public bool dash()
    {
        if (active) return false;

        PlayerAbilityFlash.Main.playFlash();
        activatedThisFrame = true;
        StartCoroutine(runDash(PlayerController.Main.getVectorDir()));

        return true;
    }

    IEnumerator runDash(Vector2 dir)
    {
        active = true;
        Crumb.Main.rB.gravityScale = 0;

        Vector2 start = transform.position;
        float t = 0;
        // Also ends once the time the range needs has passed, so a wall in the way stops it.
        while (Vector2.Distance(start, transform.position) < range && t < range / speed + 0.1f)
        {
            Crumb.Main.rB.velocity = dir * speed;
            yield return new WaitForFixedUpdate();
            t += Time.fixedDeltaTime;
        }

        // A quarter of the speed is kept out of the dash.
        Crumb.Main.rB.velocity = dir * speed * 0.25f;
        active = false;
        Crumb.Main.setGravity(false);
    }
}

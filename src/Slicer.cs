/*
 * Dashes the player in a straight cut to a target point. slice aims, clamps the target to the
 * maximum range, refuses a target inside ground, then zeroes the player's gravity and velocity and
 * marks the ability active. While active, Update turns the player's sprite along the cut. endSlice
 * slows time, damages enemies and destroys hazards on three parallel lines, moves the player to
 * the target and gives a small jump. endSlicing resets the sprite rotation and clears the active
 * state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Slicer : PlayerAbility
{
    public Texture2D stamp;

    public LayerMask groundLayer;

    float angle;
    Vector2 newPos;

    bool doNotRotate;

    // --------------------------
    //       BUILT IN METHODS
    // --------------------------
    void Update()
    {
        if (active && !doNotRotate)
        {
            // Angles beyond 90 or -90 turn a further 180 degrees, so a cut at 170 shows the sprite
            // at 350.
            Crumb.Main.sR.transform.eulerAngles = new Vector3(0, 0, angle + ((angle > 90 || angle < -90) ? 180 : 0));
        }
    }

    public bool slice(Vector2 newPos)
    {
        if (active) return false;

        PlayerAbilityFlash.Main.playFlash();

        activatedThisFrame = true;
        this.newPos = newPos;
        angle = Ju.AngleBetween(transform.position, this.newPos);

        valueRange.Value.min = Vector2.Distance(transform.position, this.newPos);

        if (valueRange.Value.min > valueRange.Value.max)
        {
            // A target out of range is pulled back along the same angle to exactly the maximum
            // range; a point 300 away with a maximum of 200 lands 200 away.
            this.newPos = Ju.PolarOffset(transform.position, valueRange.Value.max, angle);
            valueRange.Value.min = valueRange.Value.max;
        }

        // This check runs after clamping, so a clamped point inside ground also fails, even though
        // the flash has already played.
        if (Physics2D.OverlapPoint(this.newPos, groundLayer))
        {
            return false;
        }

        active = true;

        Crumb.Main.rB.gravityScale = 0;
        Crumb.Main.rB.velocity = Vector2.zero;

        return true;
    }

    IEnumerator runSlice()
    {
        yield return new WaitForSecondsRealtime(0.25f);
    }

    public void endSlice()
    {
        TimeController.Main.setTimeScale(0.25f, 0.4f);

        float angleBetween = Ju.AngleBetween(transform.position, newPos);

        RaycastHit2D[] hitsA = Physics2D.LinecastAll(transform.position, newPos, (1 << LayerMask.NameToLayer("Enemy")) | (1 << LayerMask.NameToLayer("Hazard")));
        // Two more lines, offset 16 units to either side of the cut, widen it to about 32 units.
        RaycastHit2D[] hitsB = Physics2D.LinecastAll(Ju.PolarOffset(transform.position, 16, angleBetween - 90), Ju.PolarOffset(newPos, 16, angleBetween - 90), (1 << LayerMask.NameToLayer("Enemy")) | (1 << LayerMask.NameToLayer("Hazard")));
        RaycastHit2D[] hitsC = Physics2D.LinecastAll(Ju.PolarOffset(transform.position, 16, angleBetween + 90), Ju.PolarOffset(newPos, 16, angleBetween + 90), (1 << LayerMask.NameToLayer("Enemy")) | (1 << LayerMask.NameToLayer("Hazard")));
        List<RaycastHit2D> hits = new List<RaycastHit2D>();
        hits.AddRange(hitsA);
        hits.AddRange(hitsB);
        hits.AddRange(hitsC);

        List<Enemy> hitEnemies = new List<Enemy>();

        foreach (RaycastHit2D h in hits)
        {
            Enemy e = h.transform.GetComponent<Enemy>();
            // hitEnemies stops an enemy crossed by more than one line from taking more than one
            // hit.
            if (e && !hitEnemies.Contains(e))
            {
                hitEnemies.Add(e);
                e.takeHit(1, 0, h.point, false);
            }

            else
            {
                // Objects with no Enemy, or with one already hit, are checked for a Hazard
                // instead.
                Hazard hazard = h.transform.GetComponent<Hazard>();
                if (hazard)
                {
                    hazard.destroy();
                }
            }
        }

        Crumb.Main.transform.position = newPos;
        Crumb.Main.rB.velocity = Vector2.zero;
        Crumb.Main.jump(Ju.AngleToVector(angleBetween).normalized, Vector2.zero, 0.4f);
        // doNotRotate holds the sprite's last angle until endSlicing, since active is still true.
        doNotRotate = true;
    }

    public void endSlicing()
    {
        Crumb.Main.sR.transform.eulerAngles = Vector3.zero;
        doNotRotate = false;
        active = false;
    }
}

/*
 * Fires the player's grappling rope. setRope raycasts from the player toward a point against chunk
 * layers, up to the ability's maximum range. On a hit it pins the rope at the hit point on the
 * struck transform and turns the rope and the ability on. detachRope releases the rope and turns
 * both off.
 */
using UnityEngine;

public class PlayerRopeController : PlayerAbility
{
    public Rope rope;

    // --------------------------
    //       BUILT IN METHODS
    // --------------------------
    void Update()
    {
        valueRange.Value.min = Vector2.Distance(transform.position, PlayerCursor.Main.mouseWorldPos());
    }

    public bool setRope(Vector2 pos)
    {
        valueRange.Value.min = Vector2.Distance(transform.position, pos);

        // The cast length is the maximum value, not the distance to pos, so a point beyond the
        // wall still finds it.
        RaycastHit2D hit = Physics2D.Raycast(transform.position, (pos - (Vector2)transform.position).normalized, valueRange.Value.max, Ju.ChunkLayers());

        if (!hit)
        {
            return false;
        }

        PlayerAbilityFlash.Main.playFlash();

        activatedThisFrame = true;
        rope.maxLength = valueRange.Value.max;
        rope.transform.position = hit.point;
        rope.attach(hit.transform);
        setActive(true);

        return true;
    }

    public void detachRope()
    {
        rope.detach();
        setActive(false);
    }

    public void setActive(bool on)
    {
        rope.setActive(on);
        active = on;
    }
}

using UnityEngine;

/// <summary>
/// A shot flying along an angle. It hits the first thing on its target layers (an entity through
/// takeHit, a hazard through destroy) and is gone; ground or its lifetime also ends it.
/// </summary>
public class Projectile : MonoBehaviour
{
    public float damage = 1;
    public float power = 100;
    public float lifetime = 3;

    int targetLayers;
    Vector2 velocity;

    // --------------------------
    //       BUILT IN METHODS
    // --------------------------
    void Update()
    {
        Vector2 from = transform.position;
        Vector2 to = from + velocity * Time.deltaTime;

        // A line over this frame's path, so a fast shot can't pass through a thin target.
        RaycastHit2D hit = Physics2D.Linecast(from, to, targetLayers | Ju.AllGroundLayers());
        if (hit)
        {
            hitTarget(hit);
            return;
        }

        transform.position = to;
    }

    public void fire(int targetLayers, float angle, float speed)
    {
        this.targetLayers = targetLayers;
        velocity = Ju.AngleToVector(angle).normalized * speed;
        transform.eulerAngles = new Vector3(0, 0, angle);

        Destroy(gameObject, lifetime);
    }

    void hitTarget(RaycastHit2D hit)
    {
        if ((targetLayers & (1 << hit.collider.gameObject.layer)) != 0)
        {
            Entity e = hit.collider.GetComponentInParent<Entity>();
            Hazard hazard = hit.collider.GetComponentInParent<Hazard>();
            if (e)
            {
                // The player gets the usual invulnerability after a hit; enemies don't, so every
                // shot of a burst counts.
                bool player = e == Crumb.Main;
                e.takeHit(damage, power, transform.position, player, false, null, !player);
            }
            else if (hazard)
            {
                hazard.destroy();
            }
        }

        velocity = Vector2.zero;
        Destroy(gameObject);
    }
}

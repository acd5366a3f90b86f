/*
 * Spikes that hurt the player only when the player moves into them.
 */
using UnityEngine;

public class Spikes : MonoBehaviour
{
    public SpriteRenderer sR;

    public void OnTriggerEnter2D(Collider2D collision)
    {
        if (!collision.CompareTag("Player"))
        {
            return;
        }
        // Damage needs the velocity's angle within 45 degrees of the spike rotation minus 90, so
        // brushing past sideways does nothing.
        if (Ju.AngleDifference(Ju.VectorToAngle(Crumb.Main.rB.velocity), transform.eulerAngles.z - 90) < 45)
        {
            sR.color = Color.red;
            Crumb.Main.takeHit(1, 500, transform.position);
        }
    }
}

/*
 * Slows the ball more each second, as drag rises by one and gravity scale by 100.
 */
using UnityEngine;

public class TeleportBall : MonoBehaviour
{
    public Rigidbody2D rB;

    // --------------------------
    //       BUILT IN METHODS
    // --------------------------
    void Update()
    {
        rB.drag += Time.deltaTime;
        rB.gravityScale += Time.deltaTime * 100;
    }
}

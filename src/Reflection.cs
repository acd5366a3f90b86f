/*
 * Copies the target renderer's sprite onto its own every frame, so it follows the target's
 * animation.
 */
using UnityEngine;

public class Reflection : MonoBehaviour
{
    public SpriteRenderer sR;
    public SpriteRenderer targetSR;

    // --------------------------
    //       BUILT IN METHODS
    // --------------------------
    void Update()
    {
        sR.sprite = targetSR.sprite;
    }
}

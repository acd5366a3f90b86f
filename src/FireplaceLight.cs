/*
 * Makes a fire light flicker. At random intervals from flickerRange, it gives the light and shadow
 * sprites the same random alpha from intensityRange.
 */
using LanteRel;
using MEC;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static RandomFromDistribution;

public class FireplaceLight : MonoBehaviour
{
    public SpriteRenderer lights;
    public SpriteRenderer shadows;

    public FloatRange flickerRange;
    public FloatRange intensityRange;

    void Start()
    {
        // CancelWith stops the loop when this object is destroyed or turned off.
        Timing.RunCoroutine(_update().CancelWith(gameObject));
    }

    IEnumerator<float> _update()
    {
        while (true)
        {
            float f = intensityRange.random();

            // Only alpha changes; the RGB values are kept.
            lights.color = new Color(lights.color.r, lights.color.g, lights.color.b, f);
            shadows.color = new Color(shadows.color.r, shadows.color.g, shadows.color.b, f);
            
            yield return Timing.WaitForSeconds(flickerRange.random());
        }
    }
}

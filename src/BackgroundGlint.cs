/*
 * Sweeps the shiny-reflect effect's Light value across the sprite over and over. Each pass starts
 * at -0.5 and rises by speedAdjust per second until it reaches 1.5. It then pauses for delayAdjust
 * seconds before the next pass.
 */
using LanteRel;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BackgroundGlint : MonoBehaviour
{
    public _2dxFX_Shiny_Reflect shinyReflect;

    public float speedAdjust = 1;
    public float delayAdjust = 1;

    void Start()
    {
        StartCoroutine(updateGlint());
    }

    IEnumerator updateGlint()
    {
        while (true)
        {
            shinyReflect.Light = -.5f;

            while (shinyReflect.Light < 1.5f)
            {
                // With speedAdjust 1, each sweep of 2 units takes about two seconds.
                shinyReflect.Light += Time.deltaTime * speedAdjust;
                yield return null;
            }

            yield return new WaitForSeconds(delayAdjust);
        }
    }
}

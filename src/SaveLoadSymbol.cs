/*
 * A save indicator: activate restarts an animation that fills the image clockwise, then drains it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SaveLoadSymbol : MonoBehaviour
{
    public static SaveLoadSymbol Main;
    public UnityEngine.UI.Image image;
    public float speed;

    private void Awake() {
        Main = this;
    }

    public void activate() {
        StopAllCoroutines();
        StartCoroutine(run());
    }

    IEnumerator run() {
        image.fillClockwise = true;
        image.fillAmount = 0;
        while (image.fillAmount < 1) {
            // At speed 2, each half takes about 0.5 s.
            image.fillAmount += Time.deltaTime * speed;
            yield return null;
        }
        image.fillClockwise = false;
        while (image.fillAmount > 0) {
            image.fillAmount -= Time.deltaTime * speed;
            yield return null;
        }
        // Resets to zero and clockwise so the next run starts the same way.
        image.fillAmount = 0;
        image.fillClockwise = true;
    }
}

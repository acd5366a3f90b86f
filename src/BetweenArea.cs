/*
 * Refills stamina, zeroes the falling amount and toggles the trail, then waits one frame before
 * loading the next area.
 */
using UnityEngine;
using System.Collections;

public class BetweenArea : MonoBehaviour {

    void Start()
    {
        Crumb.Main.stats.stamina.min = Crumb.Main.stats.stamina.max;
        Crumb.Main.fallingAmount.min = 0;
        Crumb.Main.toggleTrailPS();
        StartCoroutine(run());
    }

    IEnumerator run()
    {
        yield return null;
        AreaController.Main.loadNextArea();
    }
}

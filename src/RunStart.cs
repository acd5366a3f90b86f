/*
 * Resets a run: caps health, zeroes total damage taken and elapsed time, and sets the camera's
 * maximum Y to 4096.
 */
using UnityEngine;

public class RunStart : MonoBehaviour
{
    void Start(){
        Crumb.Main.stats.health.cap();
        Crumb.Main.stats.totalDamageTaken = 0;
        TimeController.Main.timeSinceStart = 0;
        CameraController.Main.minMaxY.max = 4096;
    }
}

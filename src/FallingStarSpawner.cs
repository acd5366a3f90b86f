/*
 * Spawns falling stars aimed at the player: Start begins a repeating spawn every delay seconds,
 * and multiShot fires a fixed burst. A star is made only while the player is within x -640..640,
 * placed 1024 units above the player at an x between the walls.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FallingStarSpawner : MonoBehaviour
{
    public FallingStar fallingStarPrefab;
    public float delay = 10;

    void Start()
    {
        // A delay of -1 turns off the repeating spawn; multiShot still works.
        if (delay != -1)
            StartCoroutine(spawnFallingStar());
    }
    IEnumerator spawnFallingStar()
    {
        while (true)
        {
            yield return new WaitForSeconds(delay);
            createStar();
        }
    }
    IEnumerator spawnFallingStar(int num, float delayOverride)
    {
        for (int i = 0; i < num; i++)
        {
            yield return new WaitForSeconds(delayOverride);
            createStar();
        }
    }
    public void multiShot(int num, float delay)
    {
        StartCoroutine(spawnFallingStar(num, delay));
    }
    void createStar()
    {
        if (Crumb.Main.transform.position.x > -640 && Crumb.Main.transform.position.x < 640)
        {
            FallingStar fs = Instantiate(fallingStarPrefab, new Vector3(Ju.Random(-WallController.Main.xPos, WallController.Main.xPos), Crumb.Main.transform.position.y + 1024), Quaternion.identity);
            // The direction is not normalized, so the impulse grows with the distance to the
            // player.
            fs.fire(Crumb.Main.transform.position - fs.transform.position);
        }
    }
}

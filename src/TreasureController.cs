/*
 * Creates an IntRange-drawn number of treasures from the candidate prefabs, all hidden, then runs
 * an endless loop that hides treasures that fell and reveals hidden ones.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TreasureController : MonoBehaviour
{
    public List<GameObject> potentialTreasures = new List<GameObject>();
    public List<GameObject> treasures = new List<GameObject>();
    public IntRange numTreasures;

    void Start()
    {
        int num = numTreasures.random();
        for (int i = 0; i < num; i++)
        {
            // Each treasure starts hidden at this object's position; the loop below shows them one
            // at a time.
            GameObject go = Instantiate(Ju.RandomListElement(potentialTreasures), transform.position, Quaternion.identity);
            treasures.Add(go);
            go.SetActive(false);
        }
        StartCoroutine(update());
    }
    /// <summary>
    /// Every 10 seconds resets fallen treasures and shows one hidden treasure at random.
    /// </summary>
    IEnumerator update()
    {
        while (true)
        {
            List<GameObject> inactiveTreasures = new List<GameObject>();
            foreach (GameObject treasure in treasures)
            {
                // Treasures destroyed elsewhere compare equal to null and are skipped, not removed
                // from the list.
                if (treasure == null)
                {
                    continue;
                }
                if (treasure.transform.position.y < 0)
                {
                    // A fallen treasure gets a new x between the walls at the spawner's height and
                    // is hidden, so it can be picked again in the same pass.
                    treasure.transform.position = new Vector2(Ju.Random(-WallController.Main.xPos, WallController.Main.xPos), transform.position.y);
                    treasure.SetActive(false);
                }
                if (!treasure.activeSelf)
                {
                    inactiveTreasures.Add(treasure);
                }
            }
            if (inactiveTreasures.Count > 0)
            {
                // Only one treasure appears per cycle; once all are visible, nothing changes.
                Ju.RandomListElement(inactiveTreasures).SetActive(true);
            }
            yield return new WaitForSeconds(10);
        }
    }
}

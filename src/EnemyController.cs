/*
 * Once at Start, spawns a random number of enemies at random points inside spawnBox. Each is
 * picked from a pool where every entry appears in proportion to its weight.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnemyController : MonoBehaviour
{
    public BoxCollider2D spawnBox;
    public IntRange numEnemyRange;

    public List<WeightedRandomObject> weightedEnemySpawns = new List<WeightedRandomObject>();
    List<GameObject> potentialEnemySpawns = new List<GameObject>();

    // Start is called before the first frame update
    void Start()
    {
        foreach(WeightedRandomObject o in weightedEnemySpawns)
        {
            // The weight is truncated, so an adjusted weight of 2.7 adds 2 copies and anything
            // below 1 adds none.
            for (int i = 0; i < (int)o.adjustedWeight(); i++)
                potentialEnemySpawns.Add(o.gameObject);
        }

        int num = Ju.Random(numEnemyRange);
        for (int i = 0; i < num; i++)
            Instantiate(Ju.RandomListElement(potentialEnemySpawns), Ju.RandomPointInsideBox(spawnBox), Quaternion.identity);
    }
}

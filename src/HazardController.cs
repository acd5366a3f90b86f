/*
 * Spawns hazards when the scene starts, their count scaled by hazard difficulty and by a further
 * Ju.Random factor.
 */
using System.Collections.Generic;
using UnityEngine;

public class HazardController : MonoBehaviour
{
    public List<Hazard> hazards = new List<Hazard>();
    public float num;

    void Start()
    {
        num *= DifficultyController.Main.getHazardDifficulty();
        num *= Ju.Random(.5f, 1.5f);
        // num stays a float, so a fractional count rounds up: 2.3 spawns 3.
        for (int i = 0; i < num; i++)
        {
            // Keeps hazards 64 units from each wall and 512 from the bottom and top of the stacked
            // wall sections.
            Instantiate(Ju.RandomListElement(hazards), new Vector2(Ju.Random(-WallController.Main.xPos + 64, WallController.Main.xPos - 64), Ju.Random(512, WallController.Main.yOffset * WallController.Main.sections - 512)), Quaternion.identity);
        }
    }
}

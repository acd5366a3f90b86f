/*
 * Computes difficulty multipliers: a base value plus two-thirds of a point per loop, lowered by
 * Placard knowledge and held above a floor.
 */
using UnityEngine;

public class DifficultyController : MonoBehaviour
{
    public static DifficultyController Main;

    public float mobileDifficulty = 1;
    public float hazardDifficulty = 1;

    private void Awake()
    {
        Main = this;
    }

    public float getMobileDifficulty()
    {
        // E.g. base 1, loop 3, Placard 2 gives 1 + 2 - 0.25 = 2.75; the result never drops below
        // 0.25.
        return Mathf.Max((mobileDifficulty + (LoopController.Main.loopCount / 1.5f)) - PlayerKnowledge.Main.getQuantity(Knowledge.Name.Placard) * .125f, .25f);
    }
    public float getHazardDifficulty()
    {
        return Mathf.Max((hazardDifficulty + (LoopController.Main.loopCount / 1.5f)) - PlayerKnowledge.Main.getQuantity(Knowledge.Name.Placard) * .075f, .15f);
    }
}

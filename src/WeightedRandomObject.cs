/*
 * Pairs a game object with a weight that hazard difficulty scales through difficultyWeight for
 * random picks.
 */
using UnityEngine;


[System.Serializable]
public class WeightedRandomObject{
    public GameObject gameObject;
    public int weight = 1;
    public float difficultyWeight = 1;

    public float adjustedWeight(){
        return weight*Ju.StrengthenStat(DifficultyController.Main.getHazardDifficulty(), difficultyWeight);
    }
}

/*
 * Spawns one random object at spawnPoint when started: an ability window if abilitySpawn is set,
 * otherwise a random safe-zone object.
 */
using UnityEngine;

public class SafeZone : MonoBehaviour
{
    public Transform spawnPoint;

    /// <summary>
    /// Read only in Start, which runs after Instantiate returns, so a spawner can still set this in
    /// the same frame.
    /// </summary>
    public bool abilitySpawn;
    // Start is called before the first frame update
    void Start()
    {
        if (abilitySpawn) {
            Instantiate(Ju.RandomListElement(ObjectPrefabs.Main.abilityWindows), spawnPoint.position, Quaternion.identity);
        } else {
            Instantiate(Ju.RandomListElement(ObjectPrefabs.Main.potentialSafeZoneObjects), spawnPoint.position, Quaternion.identity);
        }
    }

}

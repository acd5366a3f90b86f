/*
 * Wraps the PoolManager pools. Static helpers spawn a random prefab from a pool named by string.
 * The instance despawns everything in its own pools list whenever a scene unloads.
 */
using System.Collections.Generic;
using UnityEngine;
using PathologicalGames;
using UnityEngine.SceneManagement;

public class PoolController : MonoBehaviour
{
    public static PoolController Main;
    public List<SpawnPool> pools = new List<SpawnPool>();

    void Awake(){
        PoolController.Main = this;
    }
    
    private void OnEnable(){
        // The handler is added in OnEnable and removed in OnDisable, so a disabled or destroyed
        // controller is not called on scene unload.
        SceneManager.sceneUnloaded += despawnAll;
    }
    private void OnDisable(){
        SceneManager.sceneUnloaded -= despawnAll;
    }
    //Spawn Random 
    public static Transform SpawnRandom(string poolName, Vector2 position){
        SpawnPool pool = PoolManager.Pools[poolName];
        return pool.Spawn(pool.prefabs.RandomDictionaryElement(), position, Quaternion.identity);
    }
    /// <summary>
    /// new Quaternion() has all four components zero and is not Quaternion.identity; callers that
    /// leave out the rotation get that value.
    /// </summary>
    public static void SpawnRandomParticle(string poolName, Vector2 position, Quaternion rotation = new Quaternion()){
        SpawnPool pool = PoolManager.Pools[poolName];
        // Spawns through the prefab's ParticleSystem component instead of its Transform.
        pool.Spawn(pool.prefabs.RandomDictionaryElement().GetComponent<ParticleSystem>(), position, rotation);
    }
    //Kills all things on all pools
    public void despawnAll(Scene scene){
        print("Despawning Pools");
        foreach(SpawnPool p in pools){
            p.DespawnAll();
        }
    }
}

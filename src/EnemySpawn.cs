/*
 * Keeps one enemy alive at this spot. Start adds the prefab's silver to the level total and spawns
 * after a random 0.01–0.5 s delay. After that first spawn, while no live enemy exists, Update
 * fills the progress image over spawnTime and spawns again once it is full.
 */
using UnityEngine;
using UnityEngine.UI;
using DarkTonic.MasterAudio;

[System.Serializable]
public class EnemySpawn : MonoBehaviour
{
    public Image spawningProgressImage;
    public GameObject glow;

    public Enemy enemyPrefab;
    public Enemy enemy;

    public Color hasSilverColor;
    public Color noSilverColor;

    public bool respawns = true;
    public float spawnTime;
    float spawnProgress;

    public int silverCollected;
    bool initialSpawnDone;

    void Start()
    {
        TotalSilver.Main.total += enemyPrefab.silver;
        Invoke("spawn", Ju.Random(0.01f, 0.5f));
    }

    // Update is called once per frame
    void Update()
    {
        if (!initialSpawnDone)
            return;

        // The glow turns on once all of the prefab's silver has been collected.
        bool hasUnspawnedSilver = (enemyPrefab.silver - silverCollected) > 0;
        glow.SetActive(!hasUnspawnedSilver);
        spawningProgressImage.color = hasUnspawnedSilver ? hasSilverColor : noSilverColor;

        // Dead enemies are dropped here, so the respawn timer starts counting as soon as one dies.
        if (enemy && enemy.dead)
            enemy = null;

        if (!enemy)
        {
            spawningProgressImage.enabled = true;
            spawnProgress += Time.deltaTime;
            spawningProgressImage.fillAmount = spawnProgress / spawnTime;

            if (spawnProgress >= spawnTime)
                spawn();
        }
        else
        {
            spawningProgressImage.enabled = false;
        }
    }

    void spawn()
    {
        spawningProgressImage.fillAmount = spawnProgress = 0;
        enemy = Instantiate(enemyPrefab, transform.position, Quaternion.identity);
        enemy.spawner = this;
        // Silver already collected is subtracted. A prefab worth 5 with 3 collected drops 2.
        enemy.silver -= silverCollected;
        initialSpawnDone = true;

        MasterAudio.PlaySound3DAtVector3AndForget("EnemySpawn", transform.position);
        PoolController.SpawnRandomParticle("Poof", transform.position, new Quaternion());

        // A non-respawning spawner destroys itself, but the enemy it spawned stays alive.
        if (!respawns)
            Destroy(gameObject);
    }
}

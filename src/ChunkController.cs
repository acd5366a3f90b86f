/*
 * Spawns the falling chunks from a box. It first scales its settings by difficulty, then fills the
 * drop area once at start. After that it runs two loops. One keeps the chunk count near the
 * starting count. The other adds fast chunks and meteors. Chunk reports destroyed chunks through
 * numChunks and numFastChunks, and lastChunk guides the placement of each new ordinary chunk.
 */
using LanteRel;
using FluffyUnderware.Curvy;
using MEC;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static RandomFromDistribution;

public class ChunkController : MonoBehaviour
{
	/// <summary>
	/// Set in Awake; chunks use it to adjust the counts.
	/// </summary>
	public static ChunkController Main;

	public BoxCollider2D spawnBox;

	public List<Chunk> chunkPrefabs = new List<Chunk>();
	public List<Chunk> fastChunkPrefabs = new List<Chunk>();
	public List<Chunk> meteorPrefabs = new List<Chunk>();


	private Chunk newChunk;
	/// <summary>
	/// The last ordinary chunk spawned; it sets both the gap check and the x range of the next
	/// spawn.
	/// </summary>
	private Chunk lastChunk;

	[Range(0, 1)] public float chance;
	[Range(0, 1)] public float fastChance;
	/// <summary>
	/// Replaced at start by the number of chunks placed in the first fill.
	/// </summary>
	public float averageNumChunks;
	public float maxYDiff;

	public float standardDrag;
	public FloatRange fastDrag;

	public float standardGravity;
	public FloatRange fastGravity;

	public int numChunks;
	public int numFastChunks;


	[Range(0, 1)] public float meteorChance;
	[Range(0, 1)] public float hazardChance;
	[Range(0, 1)] public float hazardSeverity;



	void Awake()
	{
		Main = this;
	}

	void Start()
	{
		StartCoroutine(runStart());
	}

	IEnumerator runStart()
	{
		maxYDiff *= Ju.DampenStat(DifficultyController.Main.getMobileDifficulty(), 2);

		chance /= DifficultyController.Main.getMobileDifficulty();

		standardDrag /= DifficultyController.Main.getMobileDifficulty();
		fastDrag /= DifficultyController.Main.getMobileDifficulty();

		// Gravity is replaced by a value from mobile difficulty, not scaled; for example,
		// difficulty 2 gives 1 and a fast range of 0.5 to 4.
		standardGravity = DifficultyController.Main.getMobileDifficulty() * .5f;
		fastGravity = new FloatRange(.25f, 4) * DifficultyController.Main.getMobileDifficulty() * .5f;


		meteorChance *= DifficultyController.Main.getHazardDifficulty();


		hazardChance *= DifficultyController.Main.getHazardDifficulty();
		hazardSeverity *= DifficultyController.Main.getHazardDifficulty();

		float i = 0;
		float tooFar = 0;
		float chanceHit = 0;

		//Build initial chunks
		for (float y = transform.position.y - 256; y > 0; y -= 8)
		{
			bool mustSpawn = tooFarBetweenChunks((Vector2)transform.position - Vector2.up * y);
			bool chanced = Ju.Chance(chance);

			if (mustSpawn || chanced)
			{
				spawn(-Vector2.up * y);
				i++;

				if (mustSpawn)
				{
					tooFar++;
				}

				if (chanced)
				{
					chanceHit++;
				}

				// Waits one frame per chunk placed, so the fill is spread over frames.
				yield return null;
			}

			if (Ju.Chance(fastChance))
			{
				spawnFast(-Vector2.up * y);
			}
		}

		averageNumChunks = i; print("Avg num chunks: " + averageNumChunks);

		StartCoroutine(update());
		StartCoroutine(fastUpdate());
	}

	IEnumerator update()
	{
		while (true)
		{
			if (Time.timeScale == 0)
			{
				yield return null;
				continue;
			}

			float adjChance = chance;

			// Holds the count near its start value. With an average of 50, more than 55 chunks
			// divides the chance by 10, and fewer than 45 multiplies it by 10.
			if (numChunks > averageNumChunks * 1.1f)
			{
				adjChance /= 10;
			}

			else if (numChunks < averageNumChunks * .9f)
			{
				adjChance *= 10;
			}

			if (tooFarBetweenChunks(transform.position) || Ju.Chance(adjChance))
			{
				spawn(Vector2.zero);
			}

			// Checks every 32 fixed steps; a time scale of 0 pauses both loops.
			yield return new WaitForSeconds(Time.fixedDeltaTime * 32);
		}
	}

	IEnumerator fastUpdate()
	{
		while (true)
		{
			if (Time.timeScale == 0)
			{
				yield return null;
				continue;
			}

			float adjChance = fastChance;

			if (numFastChunks > averageNumChunks * 2)
			{
				// Past twice the average, the chance shrinks as fast chunks add up; for example,
				// 120 of them divide it by 12.
				adjChance /= (float)numFastChunks / 10;
			}

			if (Ju.Chance(adjChance))
			{
				spawnFast(Vector2.zero);
			}

			// Meteors come only once the player is more than 512 below the controller.
			if (Crumb.Main.transform.position.y < transform.position.y - 512 && Ju.Chance(meteorChance))
			{
				spawnMeteor(Vector2.zero);
			}

			yield return new WaitForSeconds(Time.fixedDeltaTime * 8);
		}
	}

	/// <summary>
	/// With no last chunk it always answers yes, so the first spawn is forced.
	/// </summary>
	public bool tooFarBetweenChunks(Vector2 newPos)
	{
		if (!lastChunk)
		{
			return true;
		}

		return newPos.y - lastChunk.transform.position.y > maxYDiff;
	}

	private void spawn(Vector2 offset)
	{
		Vector2 pos;

		if (lastChunk)
		{
			// Each new chunk lands in the spawn box within 512 units in x of the last one.
			pos = Ju.RandomXBoundedPoint(spawnBox,
				new FloatRange(lastChunk.transform.position.x - 512, lastChunk.transform.position.x + 512)) + offset;
		}

		else
		{
			pos = Ju.RandomPointInsideBox(spawnBox) + offset;
		}

		newChunk = PoolController.SpawnRandom("Chunk", pos).GetComponent<Chunk>();
		setHazards(newChunk);

		newChunk.rB.gravityScale = standardGravity;
		// Starts falling at once at 10 times its gravity scale, so heavier chunks start faster.
		newChunk.rB.velocity = new Vector2(newChunk.rB.velocity.x, -10 * newChunk.rB.gravityScale);

		lastChunk = newChunk;
		numChunks++;
	}

	private void spawnFast(Vector2 offset)
	{
		newChunk = PoolController.SpawnRandom("FastChunk", Ju.RandomPointInsideBox(spawnBox) + offset).GetComponent<Chunk>();

		// Fast chunk gravity comes from a normal distribution clipped to the fastGravity range.
		newChunk.rB.gravityScale = RandomRangeNormalDistribution(fastGravity.min, fastGravity.max, ConfidenceLevel_e._99);
		newChunk.rB.velocity = new Vector2(newChunk.rB.velocity.x, -10 * newChunk.rB.gravityScale);

		newChunk.setDangerous(true);

		numFastChunks++;
	}

	private void spawnMeteor(Vector2 offset)
	{
		newChunk = Instantiate(Ju.RandomListElement(meteorPrefabs), Ju.RandomPointInsideBox(spawnBox) + offset, Quaternion.identity);
		// Meteors are instantiated rather than pooled, launched at their top speed and left out of
		// both counts.
		newChunk.rB.velocity = new Vector2(newChunk.rB.velocity.x, -newChunk.maxMagnitude);
	}



	public void setHazards(Chunk chunk)
	{
		if (!Ju.Chance(hazardChance))
		{
			return;
		}

		// For example, radius 32 and severity 0.5 give 32 / 2 × 0.5 = 8 thorns.
		chunk.setThorns((int)((float)chunk.radius / 2 * hazardSeverity));
	}

	public void chunkDestroyed(Chunk c)
	{
	}
}

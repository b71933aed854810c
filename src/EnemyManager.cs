/*
 * Spawns enemies in waves built from the current recipe. RecipeChanged stores the recipe and
 * builds the first wave, which Update needs before its first spawn. Update spawns one enemy every
 * 0.45 seconds, taking fruit and side from the wave until the wave is used up. It then waits 4
 * seconds and generates the next wave.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Random = UnityEngine.Random;


public class EnemyManager : MonoBehaviourBase
{

	[SerializeField]
	private EnemySpawnZone leftSpawn;
	[SerializeField]
	private EnemySpawnZone rightSpawn;

	
	private Countdown spawnCountdown = new Countdown(0.45f);
	private Countdown waveCountdown = new Countdown(4);

	[SerializeField]
	private FruitPrefab[] enemyPrefabs;

	private Recipe currentRecipe;
	private float currentRespawnDelay = 1;
	private float currentMatchingRatio = 1;


	private FruitWave currentWave;

	private bool isWaitingForNextWave;

	public EnemyHelper enemyHelperPrefab;


    private void Spawn(EnemySpawnZone spawnzone, Fruits fruitType)
    {
        GameObject fruitPrefab = this.GetFruitPrefab(fruitType);
        GameObject enemy = (GameObject)Instantiate(fruitPrefab);
        // SendMessage calls SetFruit on the new object's components, passing the wave's current
        // fruit, which sets the enemy's hitpoints.
        enemy.SendMessage("SetFruit", currentWave.GetCurrentFruit());
        spawnzone.Spawn(enemy);

        // Attach helper
        var helper = MonoBehaviourBase.InstantiateGameObject<EnemyHelper>(enemyHelperPrefab);
        helper.transform.parent = enemy.transform;
        // Parented and zeroed so the helper follows the enemy at its origin.
        helper.transform.localPosition = Vector2.zero;
    }                                                                                                                            

	public void RecipeChanged(Recipe newRecipe)
	{
		this.currentRecipe = newRecipe;
		// Only the first recipe creates a wave here; later recipes take effect at the next
		// GenerateWave.
		if (currentWave == null) {
			this.GenerateWave();
		}

		this.currentMatchingRatio = this.getMatchingRatio();
		this.currentRespawnDelay = this.getRespawnDelay();


	}
	void Update()
	{

		if (!isWaitingForNextWave) {
			spawnCountdown.Update(Time.deltaTime);
			if (spawnCountdown.ReachedZero) {
				spawnCountdown.Reset();

				// Next comes before any read, because a new wave's index sits before its first
				// fruit.
				currentWave.Next();

				EnemySpawnZone spawn;
				if (currentWave.GetCurrentSpawnLocation () == FruitWave.SpawnLocation.Left) {
					spawn = leftSpawn;
				} else {
                    spawn = rightSpawn;
				}

				this.Spawn(spawn, currentWave.GetCurrentFruit());

				// After the last fruit spawns, Update switches to the 4-second pause; GenerateWave
				// clears the flag.
				if (!currentWave.HasNext()) {
					Debug.Log("Spawning finished!");
					isWaitingForNextWave = true;
				}
			}
		}
		else
		{
			waveCountdown.Update(Time.deltaTime);
			if (waveCountdown.ReachedZero) {
				
				Debug.Log("Wave started!");
				waveCountdown.Reset();

				GenerateWave();
			}
		}
	}

	private GameObject GetFruitPrefab(Fruits fruit)
	{
		List<FruitPrefab> suitablePrefabs = new List<FruitPrefab>();

		foreach (var prefab in enemyPrefabs) {
			if (prefab.fruit == fruit) {
				suitablePrefabs.Add(prefab);
			}
		}

		if (suitablePrefabs.Count > 0) {
			// Several prefabs may share a fruit, so one is picked at random; null comes back when
			// none matches.
			return suitablePrefabs.RandomElement().prefab;
		}
		else {
			return null;
		}
	}
	
	private void GenerateWave()
	{
		// Generate a non rare fruit
		int smallestStrength = -1;
		Fruits lowestFruit = Fruits.SmallBlue;
		foreach (var fruit in currentRecipe.DistinctFruits) {
			if (smallestStrength < 0 || fruit.GetStrength() < smallestStrength) {
				smallestStrength = fruit.GetStrength();
				lowestFruit = fruit;
			}
		}

        List<Fruits> fruitList = new List<Fruits>();

		int strength = 0;
		// Draws ingredients until their summed strength reaches the recipe's, e.g. a target of 5
		// with strength-2 fruits takes three draws (2, 4, 6).
		while (strength < currentRecipe.strength) {
			Fruits fruit = currentRecipe.ingredients.RandomElement();
			fruitList.Add(fruit);
			strength += fruit.GetStrength();
		}

		// Pads the wave with as many random fruits as recipe fruits, so the list doubles, e.g. 3
		// becomes 6, before the shuffle.
		int count = fruitList.Count;
		for (int i = 0; i < count; i++) {
			fruitList.Add(FruitsMethods.GetRandom());
		}


		fruitList.Shuffle();

		var spawnLocation = FruitWave.SpawnLocation.Both;
		// The int overload excludes 3, giving one chance in three each for left, right and
		// alternating sides.
		switch(Random.Range(0, 3)) {
		case 0:
			spawnLocation = FruitWave.SpawnLocation.Left;
			break;
		case 1:
			spawnLocation = FruitWave.SpawnLocation.Right;
			break;
		default:
			spawnLocation = FruitWave.SpawnLocation.Both;
			break;
		}

		currentWave = new FruitWave(fruitList.ToArray(), spawnLocation);
		isWaitingForNextWave = false;

	}


	private float getMatchingRatio()
	{
		return 1;
	}

	private float getRespawnDelay()
	{
		return 1;
	}

	private int GetWaveSpawnCount()
	{
		return 3;
	}


}

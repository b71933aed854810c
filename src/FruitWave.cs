/*
 * Holds one wave's ordered fruits and hands them out one at a time, with the side each should
 * spawn on. Callers must call Next before each GetCurrentFruit.
 */
using UnityEngine;

public class FruitWave
{
	private Fruits[] fruits;
	private SpawnLocation	spawnLocation;
	private SpawnLocation	currentSpawnLocation;
	public enum SpawnLocation
	{
		Right,
		Left,
		Both
	}

	private int currentIndex = -1;


	public FruitWave(Fruits[] fruits, SpawnLocation spawnLocation)
	{
		this.fruits = fruits;
		this.spawnLocation = spawnLocation;
		if (this.spawnLocation == SpawnLocation.Both) {
			currentSpawnLocation = SpawnLocation.Left;
		} else {
			currentSpawnLocation = this.spawnLocation;
		}

	}

	public bool HasNext()
	{
		return currentIndex < fruits.Length - 1;
	}


	public void Next()
	{
		currentIndex++;
		if (spawnLocation == SpawnLocation.Both) {
			// With Both, the side toggles on every Next; it starts at Left, so the first fruit
			// goes Right, the second Left, and so on.
			currentSpawnLocation = currentSpawnLocation == SpawnLocation.Left ? SpawnLocation.Right : SpawnLocation.Left;
		}
	}

	public Fruits GetCurrentFruit()
	{
		return fruits[currentIndex];
	}

	public SpawnLocation GetCurrentSpawnLocation()
	{
		return this.currentSpawnLocation;
	}
}

/*
 * Spawns enemyPrefab at this position each time the countdown fires, handing it to the
 * EnemySpawnZone on the same object.
 */
using UnityEngine;

public class EnemySpawner : MonoBehaviourBase {

	public Enemy enemyPrefab;
	public float spawnFrequency = 3;

	private EnemySpawnZone spawnZone;

	void Awake()
	{
		spawnZone = GetComponent<EnemySpawnZone>();
		countdown = new Countdown(spawnFrequency);
		// Delays the first spawn by a share of the period, e.g. offsetPercent 0.5 with
		// spawnFrequency 3 adds 1.5 seconds.
		countdown.TimeLeft += spawnFrequency * offsetPercent;
	}
	
	void Update () {
		if (countdown.Update())
		{
			Enemy newEnemy = MonoBehaviourBase.InstantiateGameObject<Enemy>(enemyPrefab, transform.position, default(Quaternion));
			spawnZone.Spawn(newEnemy.gameObject);
		}
	}

	public float offsetPercent = 0;
	private Countdown countdown;

}

/*
 * Walks an enemy back and forth, turning against its facing when it hits a wall. On knockout it
 * removes itself, and OnDestroy then zeroes Direction and unsubscribes from both events, so a
 * knocked-out enemy stops walking.
 */
using UnityEngine;

public class EnemySimpleMovement : MonoBehaviourBase {

    private PlatformingEntity platformingEntity;
    private Enemy enemy;

    private void Awake()
    {
        platformingEntity = GetComponent<PlatformingEntity>();
        platformingEntity.OnHitWall += OnHitWall;

        enemy = GetComponent<Enemy>();
        enemy.EventKnockedOut += OnKnockedOut;
    }

    private void OnDestroy()
    {
        platformingEntity.Direction = 0;
        platformingEntity.OnHitWall -= OnHitWall;

        enemy.EventKnockedOut -= OnKnockedOut;
    }
	
	private void Update () {
	}

    private void OnHitWall(PlatformingEntity platformingEntity)
    {
        platformingEntity.Direction = -platformingEntity.ViewDirection;
    }

    private void OnKnockedOut()
    {
        Destroy(this);
    }
}

using UnityEngine;

/// <summary>
/// Despawns an enemy into one of the enemy spawn locations
/// </summary>
public class EnemyDespawnZone : MonoBehaviourBase
{
    public EnemySpawnZone spawn;

    [SerializeField]
    private AudioClip despawnSound;

    private void OnTriggerEnter(Collider other)
    {
        Enemy enemy = UnityHelper.GetComponentParentHierachy<Enemy>(other);
        // Only living enemies are sent back to a spawn point; knocked-out ones pass through. The
        // sound needs an AudioSource on this object.
        if(enemy != null && enemy.Alive)
		{
            if(despawnSound != null)
                audio.PlayOneShot(despawnSound);

            spawn.Spawn(enemy.gameObject);
        }
    }
}

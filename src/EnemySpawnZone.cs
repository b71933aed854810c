using UnityEngine;

/// <summary>
/// Places a spawned enemy and moves it in a certain direction
/// </summary>
public class EnemySpawnZone : MonoBehaviourBase
{
    public float direction;

    [SerializeField]
    private AudioClip spawnSound;

    /// <summary>
    /// Moves the existing enemy instead of creating one. The enemy must carry a PlatformingEntity,
    /// and a spawn sound needs an AudioSource here.
    /// </summary>
    public void Spawn(GameObject enemy)
    {
        enemy.transform.position = transform.position;
        enemy.GetComponent<PlatformingEntity>().Direction = direction;

        if(spawnSound != null)
            audio.PlayOneShot(spawnSound);
    }
}

using UnityEngine;

public class MixerVortex : MonoBehaviour
{
    /// <summary>
    /// The players that will be juiced by the Mixer Enemy.
    /// </summary>
    public Player[] Players;

    /// <summary>
    /// The time this script is active to change players.
    /// </summary>
    public float ActiveDuration = 7.0f;

    /// <summary>
    /// Activate state change on enable.
    /// </summary>
    void OnEnable()
    {
        // Every entry in Players must be assigned. Enabling and disabling the component switches
        // MixerMode on and off for all of them.
        foreach (var player in Players)
        {
            player.MixerMode = true;
        }
    }
    
    /// <summary>
    /// Reset the state of the players.
    /// </summary>
    void OnDisable()
    {
        foreach (var player in Players)
        {
            player.MixerMode = false;
        }
    }
    
    /// <summary>
    /// Start recycling enemies into fruits.
    /// </summary>
    /// <param name="other">Detected object</param>
    void OnTriggerEnter(Collider other)
    {
        Enemy enemy = UnityHelper.GetComponentParentHierachy<Enemy>(other);
        if (enemy != null)
        {
            // Any enemy entering the trigger is sucked in, alive or knocked out.
            enemy.SuckIntoMixer();
        }
    }
}

/*
 * Runs a timed juicing zone: while its collider is enabled, enemies touching it are juiced, and
 * players are thrown away from the centre and knocked out. ActivateMixer turns the zone on and
 * restarts a 12-second countdown, after which Update disables it. In debug mode it activates at
 * start and again each time the countdown ends.
 */
using UnityEngine;

/// <summary>
/// Mixer ist wenn die Trigger areas schon box sind
/// </summary>
public class Mixer : MonoBehaviourBase
{
    public Vector2 PlayerKnockbackForce = new Vector2(2, 10);

    [SerializeField]
    private float mixerModeDuration;

    [SerializeField]
    private bool debug = true;

    /// <summary>
    /// The length comes from the constant, which is legal despite its later declaration because
    /// const values are fixed at compile time.
    /// </summary>
    private Countdown countdown = new Countdown(MIXER_ANIMATION_LENGTH);
    private const float MIXER_ANIMATION_LENGTH = 12.0f;

    public bool isActive { get; private set; }

    private void Start()
    {
        if(debug)
            ActivateMixer();
    }

    private void OnTriggerEnter(Collider other)
    {
        Enemy enemy = UnityHelper.GetComponentParentHierachy<Enemy>(other);
        if(enemy != null)
            enemy.Juice();

        Player player = UnityHelper.GetComponentParentHierachy<Player>(other);
        if (player != null)
        {
            // Knockback points away from x = 0: with the default force, a player at x = -3 is
            // thrown with (-2, 10).
            bool playerIsOnLeftSide = player.transform.position.x < 0;
            float knockbackX = PlayerKnockbackForce.x * (playerIsOnLeftSide ? -1 : 1);
            Vector2 force = new Vector2(knockbackX, PlayerKnockbackForce.y);

            player.GetComponent<PlatformingEntity>().Throw(force);
            player.KnockedOut();
        }
    }

    private void Update()
    {
        if (isActive)
        {
            countdown.Update(Time.deltaTime);
            if (countdown.ReachedZero)
            {
                // Disabling the collider stops OnTriggerEnter from firing until the next
                // activation.
                collider.enabled = false;
                isActive = false;

                if(debug)
                    ActivateMixer();
            }
        }
    }

    public void ActivateMixer()
    {
        isActive = true;
        collider.enabled = true;
        countdown.Reset();
    }
}

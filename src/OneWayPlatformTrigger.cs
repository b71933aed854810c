/*
 * Ignores collisions between a PlatformingEntity and this trigger's platform collider while the
 * entity is inside the trigger, and restores them when it leaves. Any other collider is skipped.
 */
using UnityEngine;

public class OneWayPlatformTrigger : MonoBehaviour
{
    void OnTriggerEnter(Collider other)
    {
        var character = other.GetComponentParentHierachy<PlatformingEntity>();
        if (character == null)
            return;

        Physics.IgnoreCollision(PlatformCollider, other, true);
    }

    void OnTriggerExit(Collider other)
    {
        var character = other.GetComponentParentHierachy<PlatformingEntity>();
        if (character == null)
            return;

        Physics.IgnoreCollision(PlatformCollider, other, false);
    }

    /// <summary>
    /// Assigned by CreateOneWayPlatformTriggers right after the trigger is created.
    /// </summary>
    public Collider PlatformCollider { get; set; }
}

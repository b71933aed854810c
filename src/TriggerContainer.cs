using System.Collections.Generic;
using UnityEngine;

public delegate void TriggerEnterHandler(TriggerContainer triggerContainer, Collider other);

/// <summary>
/// Keeps the colliders that are inside this object's trigger.
/// </summary>
public class TriggerContainer : MonoBehaviour
{
    public event TriggerEnterHandler EventTriggerEnter = delegate { };

    private List<Collider> colliders = new List<Collider>();

    /// <summary>
    /// Destroyed colliders are dropped.
    /// </summary>
    public List<Collider> inside
    {
        get
        {
            colliders.RemoveAll(c => c == null);
            return colliders;
        }
    }

    void OnTriggerEnter(Collider other)
    {
        colliders.Add(other);
        EventTriggerEnter(this, other);
    }

    void OnTriggerExit(Collider other)
    {
        colliders.Remove(other);
    }
}

using UnityEngine;

/// <summary>
/// The object survives level loads; a second copy, from a reloaded scene, destroys itself.
/// </summary>
public class PersistentSingletonMonoBehaviour<T> : SingletonMonoBehaviour<T> where T : MonoBehaviour
{
    protected virtual void Awake()
    {
        if (Instance != this)
        {
            Destroy(gameObject);
            return;
        }
        DontDestroyOnLoad(gameObject);
    }
}

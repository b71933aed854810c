using UnityEngine;

/// <summary>
/// Instance is the scene's T, found on first use and found again once that one is destroyed, e.g. by a
/// level reload. There is no Awake here, so subclasses may declare their own.
/// </summary>
public class SingletonMonoBehaviour<T> : MonoBehaviourBase where T : MonoBehaviour
{
    private static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<T>();
            }
            return instance;
        }
    }
}

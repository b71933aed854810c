using UnityEngine;

public class MonoBehaviourBase : MonoBehaviour
{
    /// <summary>
    /// Instantiates the prefab's whole GameObject and returns the copy's T.
    /// </summary>
    public static T InstantiateGameObject<T>(T prefab) where T : Component
    {
        return ((GameObject)Instantiate(prefab.gameObject)).GetComponent<T>();
    }

    public static T InstantiateGameObject<T>(T prefab, Vector3 position, Quaternion rotation) where T : Component
    {
        return ((GameObject)Instantiate(prefab.gameObject, position, rotation)).GetComponent<T>();
    }
}

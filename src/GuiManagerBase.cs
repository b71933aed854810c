using UnityEngine;

public class GuiManagerBase<T> : SingletonMonoBehaviour<T> where T : MonoBehaviour
{
    protected virtual void Awake()
    {
    }

    protected virtual void Update()
    {
    }

    protected virtual void OnGUI()
    {
    }
}

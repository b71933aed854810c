public class SettingsBase<T> : SingletonMonoBehaviour<T> where T : UnityEngine.MonoBehaviour { }

/// <summary>
/// Derives from SingletonMonoBehaviour&lt;T&gt; with T limited to MonoBehaviour and adds no
/// members.
/// </summary>
public class VisualSettingsBase<T> : SingletonMonoBehaviour<T> where T : UnityEngine.MonoBehaviour { }

/// <summary>
/// Voreinstellungen. Settings in den VisualSettings sind Spiel übergreifend und
/// sind fest im Spiel verdrahtet.
/// http://wiki.unity3d.com/index.php/VisualSettings
/// </summary>
public class VisualSettings : VisualSettingsBase<VisualSettings> { }

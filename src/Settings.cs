/// <summary>
/// Settings werden in den PlayerPrefs (= Environment) gespeichert.
/// Beim Start der Applikation werden diese geladen, werden diese geändert sollten sie
/// auch wieder gespeichert werden.
/// Siehe Windows unter HKEY_CURRENT_USER\Software\Unity\UnityEditor\<Company-Name>\<Game-Name> - beim Editor aber nicht, da wird eine "editor-" Datei angelegt, wo die Kommandos ausgeführt werden ;)
/// </summary>
public class Settings : SettingsBase<Settings> { }

using UnityEngine;

/// <summary>
/// Displays the time since the scene started.
/// </summary>
public class TimeDisplay : FloatDisplay
{
    /// <summary>
    /// "new" hides FloatDisplay.Update. Unity finds Update by name on the actual type, so this
    /// version runs, then the base formats the seconds since scene load.
    /// </summary>
    public new void Update()
    {
        updateValue(Time.timeSinceLevelLoad);
        base.Update();
    }

}

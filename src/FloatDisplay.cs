/*
 * Shows a float in a GUIText by formatting it with a pattern each frame; the value starts at
 * startValue and callers replace it through updateValue.
 */
using UnityEngine;

/// <summary>
/// Displays a generic float.
/// </summary>
public class FloatDisplay : MonoBehaviour
{
    public string pattern;
    public float startValue;

    protected float value;

    void Start()
    {
        value = startValue;
    }

    public void updateValue(float newValue)
    {
        value = newValue;
    }

    public void Update()
    {
        guiText.text = string.Format(pattern, value);
    }
}

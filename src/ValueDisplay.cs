/*
 * Shows any value in a GUIText by formatting it with a pattern every frame.
 */
using UnityEngine;

/// <summary>
/// Displays a generic object.
/// </summary>
public class ValueDisplay : MonoBehaviour
{
    public string pattern;
    public object value;

    void Start()
    {
    }

    public void updateValue(object newValue)
    {
        value = newValue;
    }

    public void updateValue(int newValue)
    {
        // Integers are stored as text, so the pattern receives a string and numeric format
        // specifiers do not apply.
        value = string.Format("{0}", newValue);
    }

    public void Update()
    {
        guiText.text = string.Format(pattern, value);
    }
}

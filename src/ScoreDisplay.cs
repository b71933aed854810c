/*
 * Writes the global current score into a GUIText each frame through the pattern.
 */
using UnityEngine;

/// <summary>
/// Displays a generic score.
/// </summary>
public class ScoreDisplay : MonoBehaviour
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
        value = string.Format("{0}", newValue);
    }

    public void Update()
    {
        // The text is built from ScoreManager's current score every frame, so it follows the score
        // without outside calls.
        guiText.text = string.Format(pattern, ScoreManager.Instance.currentScore);
    }
}

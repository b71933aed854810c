/*
 * Rescales this object's GUIText font size every frame relative to a 1080-pixel-high screen.
 */
using UnityEngine;

public class DynamicFontSize : MonoBehaviour
{
    public int fontSize;

    void Start()
    {
    }

    void Update()
    {
        // Integer arithmetic: a fontSize of 40 on a 540-pixel-high screen gives 20.
        guiText.fontSize = fontSize * Screen.height / 1080;
    }
}

using System.Collections.Generic;
using UnityEngine;

public static class UnityHelper
{
    /// <summary>
    /// Anchors give the share of the text's width and height that lies left of and above the position.
    /// </summary>
    public static readonly Vector2 AnchorUpperCenter = new Vector2(0.5f, 0);
    public static readonly Vector2 AnchorLowerLeft = new Vector2(0, 1);
    public static readonly Vector2 AnchorLowerRight = new Vector2(1, 1);
    public static readonly Vector2 AnchorUpperRight = new Vector2(1, 0);

    /// <summary>
    /// The T on the component's own object or on its nearest parent that has one.
    /// </summary>
    public static T GetComponentParentHierachy<T>(this Component component) where T : Component
    {
        for (Transform current = component.transform; current != null; current = current.parent)
        {
            T found = current.GetComponent<T>();
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }

    /// <summary>
    /// Only the coordinates given change.
    /// </summary>
    public static void SetLocalScale(Transform transform, float? x = null, float? y = null, float? z = null)
    {
        Vector3 scale = transform.localScale;
        transform.localScale = new Vector3(x ?? scale.x, y ?? scale.y, z ?? scale.z);
    }

    public static void SetPosition(Transform transform, float? x = null, float? y = null, float? z = null)
    {
        Vector3 position = transform.position;
        transform.position = new Vector3(x ?? position.x, y ?? position.y, z ?? position.z);
    }

    public static GameObject[] FindGameObjectsWithLayer(int layer)
    {
        List<GameObject> found = new List<GameObject>();
        foreach (GameObject go in Object.FindObjectsOfType<GameObject>())
        {
            if (go.layer == layer)
            {
                found.Add(go);
            }
        }
        return found.ToArray();
    }

    /// <summary>
    /// The size is a share of the screen height, e.g. 0.05 gives 54 pixels at 1080.
    /// </summary>
    public static void SetFont(Font font, float sizeRelativeToScreenHeight)
    {
        GUI.skin.label.font = font;
        GUI.skin.label.fontSize = (int)(sizeRelativeToScreenHeight * Screen.height);
    }

    /// <summary>
    /// Draws the text in strokeColor around the position, strokeSize pixels each way, then in color on top.
    /// </summary>
    public static void ShowTextOutlined(string text, Vector2 position, Vector2 anchor, Color color, int strokeSize, Color strokeColor)
    {
        Vector2 size = GUI.skin.label.CalcSize(new GUIContent(text));
        Rect rect = new Rect(position.x - size.x * anchor.x, position.y - size.y * anchor.y, size.x, size.y);
        Color oldColor = GUI.color;

        GUI.color = strokeColor;
        for (int x = -1; x <= 1; x++)
        {
            for (int y = -1; y <= 1; y++)
            {
                if (x != 0 || y != 0)
                {
                    GUI.Label(new Rect(rect.x + x * strokeSize, rect.y + y * strokeSize, rect.width, rect.height), text);
                }
            }
        }

        GUI.color = color;
        GUI.Label(rect, text);
        GUI.color = oldColor;
    }
}

using System.Collections.Generic;
using System.Globalization;
using System.Xml;

public static class GeneralHelper
{
    public static string GetAttributeString(XmlNode node, string name, string defaultValue)
    {
        XmlAttribute attribute = node.Attributes[name];
        return attribute != null ? attribute.Value : defaultValue;
    }

    /// <summary>
    /// The default is returned when the attribute is missing or not a number.
    /// </summary>
    public static int GetAttributeInt(XmlNode node, string name, int defaultValue)
    {
        int value;
        if (int.TryParse(GetAttributeString(node, name, null), NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
        {
            return value;
        }
        return defaultValue;
    }

    public static T RandomElement<T>(this IList<T> list)
    {
        return list[UnityEngine.Random.Range(0, list.Count)];
    }

    public static void Shuffle<T>(this List<T> list)
    {
        for (int i = list.Count - 1; i > 0; i--)
        {
            int j = UnityEngine.Random.Range(0, i + 1);
            T tmp = list[i];
            list[i] = list[j];
            list[j] = tmp;
        }
    }
}

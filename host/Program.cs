using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The host part of the player: loads the title, then reads one step a line from standard input,
/// "FRAMES [KEY ...] [AXIS=VALUE ...]", holds those keys and axes for that many frames, and exits at the end
/// of input.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Scenes.Register();
        Engine.Load(0);

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            int frames;
            if (words.Length == 0 || !int.TryParse(words[0], out frames))
            {
                Console.Error.WriteLine("Expected: FRAMES [KEY ...] [AXIS=VALUE ...], got: " + line);
                continue;
            }

            Input.ReleaseAll();
            for (int i = 1; i < words.Length; i++)
            {
                string[] axis = words[i].Split('=');
                KeyCode key;
                float value;
                if (axis.Length == 2 && float.TryParse(axis[1], NumberStyles.Float, CultureInfo.InvariantCulture, out value))
                {
                    Input.SetAxis(axis[0], value);
                }
                else if (Enum.TryParse(words[i], out key))
                {
                    Input.SetKey(key, true);
                }
                else
                {
                    Console.Error.WriteLine("Unknown key or axis: " + words[i]);
                }
            }

            for (int i = 0; i < frames; i++)
            {
                Engine.Step();
            }
        }
    }
}

using System;
using System.Collections.Generic;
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

            string[] held = new string[words.Length - 1];
            Array.Copy(words, 1, held, 0, held.Length);
            foreach (string word in Hold(held))
            {
                Console.Error.WriteLine("Unknown key or axis: " + word);
            }

            for (int i = 0; i < frames; i++)
            {
                Engine.Step();
            }
        }
    }

    /// <summary>
    /// Releases everything, then holds the keys ("Joystick1Button0") and axes ("Joystick1X=1") given. Returns
    /// the words that are neither.
    /// </summary>
    public static List<string> Hold(string[] words)
    {
        List<string> unknown = new List<string>();
        Input.ReleaseAll();
        foreach (string word in words)
        {
            string[] axis = word.Split('=');
            KeyCode key;
            float value;
            if (axis.Length == 2 && float.TryParse(axis[1], NumberStyles.Float, CultureInfo.InvariantCulture, out value))
            {
                Input.SetAxis(axis[0], value);
            }
            else if (Enum.TryParse(word, out key))
            {
                Input.SetKey(key, true);
            }
            else
            {
                unknown.Add(word);
            }
        }
        return unknown;
    }
}

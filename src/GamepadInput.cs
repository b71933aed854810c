using UnityEngine;

/// <summary>
/// Reads gamepads 1 to 4 through Unity's input: button k of player n is Joystick{n}Button{k}, the sticks are
/// the axes "Joystick{n}X" and "Joystick{n}Y" (up is positive).
/// </summary>
public class GamepadInput
{
    public enum Button
    {
        A = 0,
        B = 1,
        X = 2,
        Y = 3,
        Start = 7
    }

    public enum Axis
    {
        PrimaryX,
        PrimaryY
    }

    private const int Players = 4;

    private static KeyCode GetKeyCode(int player, Button button)
    {
        return KeyCode.Joystick1Button0 + (player - 1) * 20 + (int)button;
    }

    /// <summary>
    /// True when any player pressed the button.
    /// </summary>
    public bool GetButtonDown(Button button)
    {
        for (int player = 1; player <= Players; player++)
        {
            if (GetButtonDown(player, button))
            {
                return true;
            }
        }
        return false;
    }

    public bool GetButtonDown(int player, Button button)
    {
        return Input.GetKeyDown(GetKeyCode(player, button));
    }

    public bool GetButtonUp(int player, Button button)
    {
        return Input.GetKeyUp(GetKeyCode(player, button));
    }

    public float GetAxis(int player, Axis axis)
    {
        return Input.GetAxis("Joystick" + player + (axis == Axis.PrimaryX ? "X" : "Y"));
    }
}

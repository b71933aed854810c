/*
 * Leaves the title screen for scene index 1 as soon as any key or mouse button is held, or the
 * chosen gamepad presses Start, A, B, X or Y.
 */
using UnityEngine;

public class MenuToGame : MonoBehaviourBase
{
    public void Update()
    {
        GamepadInput gamepadInput = ChooseGamepadInput.Instance.GamepadInput;
        // Short-circuiting means the gamepad buttons are only queried on frames when no key is
        // held.
        if (Input.anyKey
            || gamepadInput.GetButtonDown(GamepadInput.Button.Start)
            || gamepadInput.GetButtonDown(GamepadInput.Button.A)
            || gamepadInput.GetButtonDown(GamepadInput.Button.B)
            || gamepadInput.GetButtonDown(GamepadInput.Button.X)
            || gamepadInput.GetButtonDown(GamepadInput.Button.Y))
        {
            Application.LoadLevel(1);
        }
    }
}

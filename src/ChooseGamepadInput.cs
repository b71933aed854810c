/// <summary>
/// Holds the gamepad input that the game reads.
/// </summary>
public class ChooseGamepadInput : SingletonMonoBehaviour<ChooseGamepadInput>
{
    private GamepadInput gamepadInput = new GamepadInput();

    public GamepadInput GamepadInput
    {
        get { return gamepadInput; }
    }
}

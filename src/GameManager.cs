/*
 * Tracks how many players are still up and ends the game when that count reaches zero. Players
 * raise PlayersAlive when they start or stand up and lower it when knocked out. At zero the setter
 * sets GameOver and starts a coroutine. After RestartDelay seconds the coroutine shows the
 * game-over screen and enables a restart. Update then reloads the current level on any key or face
 * button.
 */
using UnityEngine;

public class GameManager : SingletonMonoBehaviour<GameManager>
{
    public GameObject gameOverScreen;

    public bool GameStarted { get; private set; }
    public bool Paused { get; private set; }
    public bool GameOver { get; private set; }
    public bool GameRunning { get { return this.GameStarted && !this.Paused && !this.GameOver; } }

    private int playersAlive;

    public float RestartDelay = 5;
    public int PlayersAlive
    {
        get { return playersAlive; }
        set
        {
            playersAlive = value;
            // Checked on each assignment, so each write of zero starts its own delayed restart.
            if(playersAlive == 0)
            {
                GameOver = true;
                StartCoroutine(restartAfterDelay(RestartDelay));
            }
        }
    }

    private bool gameOverRestartPossible;
    private System.Collections.IEnumerator restartAfterDelay(float delay)
    {
        yield return new WaitForSeconds(delay);
        gameOverRestartPossible = true;
        gameOverScreen.SetActive(true);
    }
    
    void Awake()
    {
        GameStarted = true;
    }

    void Update()
    {
        if(gameOverRestartPossible)
        {
            GamepadInput input = SingletonMonoBehaviour<ChooseGamepadInput>.Instance.GamepadInput;

            if (Input.anyKey || input.GetButtonDown(GamepadInput.Button.A) || input.GetButtonDown(GamepadInput.Button.B)|| input.GetButtonDown(GamepadInput.Button.X) || input.GetButtonDown(GamepadInput.Button.Y))
            {
                Application.LoadLevel(Application.loadedLevel);
            }
        }
    }
}

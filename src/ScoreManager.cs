/*
 * Holds the running score and a multiplier that RecipeManager sets to the current level via
 * LevelChanged. AddPoints scales incoming points by the multiplier and pushes the total to
 * GuiManager. Debug TextMesh labels, when assigned, mirror both values, and the O, L and P keys
 * adjust them by hand.
 */
using UnityEngine;

/// <summary>
/// Manager for current score, shouldn't be confused with highscore manager
/// </summary>
public class ScoreManager : SingletonMonoBehaviour<ScoreManager>
{
    int _currentScore;
    int _multiplyer = 1;

    [SerializeField]
    TextMesh debugScoreLabel;
    [SerializeField]
    TextMesh debugMultiplyerLabel;

    #region Properties

    public int currentScore
    {
        get
        {
            return _currentScore;
        }
        private set
        {
            _currentScore = value;
            if (debugScoreLabel != null)
            {
                debugScoreLabel.text = "Score: " + _currentScore;
            }
        }
    }

    public int multiplyer
    {
        get
        {
            return _multiplyer;
        }
        // Values below 1 are clamped, so decrementing at 1 keeps 1 and level resets never give a
        // zero multiplier.
        set
        {
            _multiplyer = value;
            if (_multiplyer < 1)
            {
                _multiplyer = 1;
            }

            if (debugMultiplyerLabel != null)
            {
                debugMultiplyerLabel.text = "Mult.: " + _multiplyer;
            }
        }
    }

    #endregion

    void Start()
    {
    }

    /// <summary>
    /// Debug keys: O and L raise or lower the multiplier, and P adds 100 points.
    /// </summary>
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.O))
        {
            multiplyer++;
        }

        if (Input.GetKeyDown(KeyCode.L))
        {
            multiplyer--;
        }

        if (Input.GetKeyDown(KeyCode.P))
        {
            AddPoints(100);
        }
    }

    public void AddPoints(int points)
    {
        // 100 points at multiplier 3 add 300.
        currentScore += multiplyer * points;
        Debug.Log(currentScore);
        SingletonMonoBehaviour<GuiManager>.Instance.setScore(currentScore);
    }

    /// <summary>
    /// This is the multiplyer/score multiplyer
    /// </summary>
    public void LevelChanged(int level)
    {
        // The multiplier equals the level, so level 4 quadruples the points that follow.
        multiplyer = level;
        SingletonMonoBehaviour<GuiManager>.Instance.MultiplierValue = multiplyer;
    }
}

/*
 * Holds the running score and score multiplier; setting the multiplier also pushes the new value
 * to an on-screen FloatDisplay.
 */
using UnityEngine;

public class GuiManager : GuiManagerBase<GuiManager>
{
    double _timeInSeconds = 0.0;
    double score = 0;
    int _multiplierValue = 1;
    public FloatDisplay multiplierDisplay;

    protected override void Awake()
    {
        base.Awake();

    }

    public void addScore(int inc)
    {
        this.score += inc;
    }

    public void setScore(int value)
    {
        this.score = value;
    }

    public int MultiplierValue
    {
        get
        {
            return _multiplierValue;
        }
        set
        {
            _multiplierValue = value;
            // multiplierDisplay must be assigned before the setter runs; the int widens to float
            // for display.
            multiplierDisplay.updateValue(value);
        }
    }
}

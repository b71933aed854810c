using UnityEngine;

/// <summary>
/// Counts seconds down to zero. A countdown that reached zero starts again on the next Update call, so
/// polling Update fires once every period.
/// </summary>
public class Countdown
{
    private float seconds;

    public Countdown(float seconds)
    {
        this.seconds = seconds;
        TimeLeft = seconds;
    }

    public float TimeLeft { get; set; }

    public bool ReachedZero
    {
        get { return TimeLeft <= 0; }
    }

    public void Reset()
    {
        TimeLeft = seconds;
    }

    public bool Update()
    {
        return Update(Time.deltaTime);
    }

    public bool Update(float deltaTime)
    {
        if (ReachedZero)
        {
            Reset();
        }
        TimeLeft -= deltaTime;
        return ReachedZero;
    }
}

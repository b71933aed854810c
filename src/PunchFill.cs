/*
 * Raises a sprite and fades it in as the current score grows, reaching MaxHeight at
 * CompletelyFilledScore.
 */
using UnityEngine;

public class PunchFill : MonoBehaviour
{
    public float MinHeight;
    public float MaxHeight;

    public int CompletelyFilledScore = 5000;
    public float AlphaFraction = 15f;

    private Color white = new Color(1.0f, 1.0f, 1.0f, 1.0f);
    private Color transparent = new Color(1.0f, 1.0f, 1.0f, 0.0f);

    void Update()
    {
        // Float division, capped at 1 so the sprite stops at MaxHeight; 250 of 5000 gives 0.05,
        // and times AlphaFraction 15 the sprite is 75% opaque.
        float fraction = (float)ScoreManager.Instance.currentScore / CompletelyFilledScore;
        fraction = Mathf.Min(1.0f, fraction);

        float height = Mathf.Lerp(MinHeight, MaxHeight, fraction);

        UnityHelper.SetPosition(transform, y: height);
        GetComponent<SpriteRenderer>().color = Color.Lerp(transparent, white, fraction * AlphaFraction);
    }
}

/*
 * Draws the title menu with immediate-mode GUI: a full-screen background, a rotating burst image,
 * three centred title images, a start prompt and credit text in the corners. Positions and sizes
 * are written for a 1920×1080 layout and scaled to the actual screen. Vertical values and margins
 * follow screen height, while image widths follow screen width. Update advances the burst angle,
 * so each OnGUI pass draws the burst turned a little further.
 */
using System;
using UnityEngine;

public class MenuGuiManager : GuiManagerBase<GuiManager>
{
    public Texture backgroundTexture;
    public Texture burstTexture;
    public Texture superTexture;
    public Texture fruitTexture;
    public Texture punchTexture;

    public float burstRotateSpeed;
    /// <summary>
    /// Degrees; Update's modulo keeps it below 360 in magnitude.
    /// </summary>
    private float burstAngle = 90;

    public string pressToStartText;
    public float startTextSize;

    public string gameDesignersText;
    public string programmersText;
    public string visualArtistsText;
    public string auditiveArtistsText;
    public string gameJamTitle;
    public float jamTitleSize;

    public int textMargin;
    public Font textFont;
    public Color textColor;
    public float fontSize;

    public Color textStrokeColor;
    public int textStrokeSize;

    protected override void OnGUI()
    {
        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), backgroundTexture);

        // The burst square uses the screen diagonal as its side, so it covers every corner at any
        // rotation; 1920×1080 gives about 2203 pixels.
        double burstLength = Math.Sqrt(Screen.width * Screen.width + Screen.height * Screen.height);
        Rect burstRect = new Rect((float)(Screen.width - burstLength) / 2, (float)(Screen.height - burstLength) / 2, (float)burstLength, (float)burstLength);
        // RotateAroundPivot alters GUI.matrix for all later drawing, so the opposite rotation
        // right after the burst keeps the remaining images upright.
        GUIUtility.RotateAroundPivot(burstAngle, new Vector2(Screen.width / 2, Screen.height / 2));
        GUI.DrawTexture(burstRect, burstTexture);
        GUIUtility.RotateAroundPivot(-burstAngle, new Vector2(Screen.width / 2, Screen.height / 2));

        // Integer arithmetic: on a 720-pixel-high screen the top becomes 300*720/1080 = 200; width
        // and height scale separately, so images stretch with the screen's aspect.
        Rect fruitRect = new Rect(0, 300 * Screen.height / 1080, fruitTexture.width * Screen.width / 1920, fruitTexture.height * Screen.height / 1080);
        // Centred horizontally only once the scaled width is known.
        fruitRect.x = (Screen.width - fruitRect.width) / 2;
        GUI.DrawTexture( fruitRect, fruitTexture);

        Rect superRect = new Rect(0, 190 * Screen.height / 1080, superTexture.width * Screen.width / 1920, superTexture.height * Screen.height / 1080);
        superRect.x = (Screen.width - superRect.width) / 2;
        GUI.DrawTexture(superRect, superTexture);

        Rect punchRect = new Rect(0, 500 * Screen.height / 1080, punchTexture.width * Screen.width / 1920, punchTexture.height * Screen.height / 1080);
        punchRect.x = (Screen.width - punchRect.width) / 2;
        GUI.DrawTexture(punchRect, punchTexture);

        // Text sizes are divided by 1080 to give SetFont a height-relative value.
        UnityHelper.SetFont(textFont, startTextSize / 1080);
        UnityHelper.ShowTextOutlined(pressToStartText, new Vector2(Screen.width / 2, 750 * Screen.height / 1080), UnityHelper.AnchorUpperCenter, textColor, textStrokeSize, textStrokeColor);

        UnityHelper.SetFont(textFont, fontSize / 1080);
        // Each corner pair stacks two lines: the upper one is raised by fontSize, in 1080-scale
        // units, above the line placed at the bottom margin.
        UnityHelper.ShowTextOutlined(gameDesignersText, new Vector2(textMargin * Screen.height / 1080, Screen.height - (textMargin + fontSize) * Screen.height / 1080), UnityHelper.AnchorLowerLeft, textColor, textStrokeSize, textStrokeColor);
        UnityHelper.ShowTextOutlined(programmersText, new Vector2(textMargin * Screen.height / 1080, Screen.height - textMargin * Screen.height / 1080), UnityHelper.AnchorLowerLeft, textColor, textStrokeSize, textStrokeColor);
        // Right-side credits anchor at their lower right corner; the margin is scaled by screen
        // height on both axes.
        UnityHelper.ShowTextOutlined(visualArtistsText, new Vector2(Screen.width - textMargin * Screen.height / 1080, Screen.height - (textMargin + fontSize) * Screen.height / 1080), UnityHelper.AnchorLowerRight, textColor, textStrokeSize, textStrokeColor);
        UnityHelper.ShowTextOutlined(auditiveArtistsText, new Vector2(Screen.width - textMargin * Screen.height / 1080, Screen.height - textMargin * Screen.height / 1080), UnityHelper.AnchorLowerRight, textColor, textStrokeSize, textStrokeColor);

        UnityHelper.SetFont(textFont, jamTitleSize / 1080);
        // The jam title sits in the top right corner, anchored at its upper right.
        UnityHelper.ShowTextOutlined(gameJamTitle, new Vector2(Screen.width - textMargin * Screen.height / 1080, textMargin * Screen.height / 1080), UnityHelper.AnchorUpperRight, textColor, textStrokeSize, textStrokeColor);

        // The base OnGUI runs last, so anything it draws appears over the menu.
        base.OnGUI();
    }

    protected override void Update()
    {
        base.Update();

        // Example: with burstRotateSpeed 30 and a 0.02-second frame, the angle grows by 0.6
        // degrees.
        burstAngle = (burstAngle + burstRotateSpeed * Time.deltaTime) % 360;
    }
}

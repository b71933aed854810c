/*
 * Covers juicing carried fruit into the current recipe, the mixer vortex and knockouts with
 * revival and game over. The game level runs with enemy waves off and enemies placed by hand.
 * Progress is read from the recipe, score and game managers, from fields fetched by name, and from
 * printed sound, text, log and animation lines.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class JuiceTests
{
    [Fact]
    public void JuicingMarksNeededFruitsFinishedRecipeRaisesLevelAndWrongFruitResetsIt()
    {
        Play.LoadQuietGame();
        Play.Frames(1);
        Recipe recipe = Play.CurrentRecipe();
        Fruits first = recipe[0];
        // Pressing punch while carrying the fruit juices it, and one frame later the fruit's slot
        // has a checkmark.
        Play.KnockOutAndCarry(first);
        Play.Frames(1, "Joystick1Button2");
        Play.Frames(1);
        GameObject[] checkmarks = Play.Get<GameObject[]>(RecipeManager.Instance, "checkmarks");
        // The checkmark is found at the fruit's first position among the ingredients, which is
        // recipe[0]'s slot.
        Assert.NotNull(checkmarks[System.Array.IndexOf(recipe.ingredients, first)]);
        Assert.True(RecipeManager.Instance.WasSomethingJuicedAlready);

        // Juicing the rest completes the recipe: level and multiplier both become 2, and a new
        // three-ingredient recipe with at most two distinct fruits replaces it.
        foreach (Fruits fruit in recipe.ingredients.Skip(1))
        {
            Play.KnockOutAndCarry(fruit);
            Play.Frames(1, "Joystick1Button2");
            Play.Frames(1);
        }
        Assert.True(recipe.IsComplete);
        Assert.Equal(2, RecipeManager.Instance.currentLevel);
        Assert.Equal(2, ScoreManager.Instance.multiplyer);
        Assert.Contains("[Text] Multiplier display: x2", Play.Printed);
        Assert.Contains("[Sound] recipe completed (RecipeManager, volume 1)", Play.Printed);
        Recipe next = Play.CurrentRecipe();
        Assert.NotSame(recipe, next);
        Assert.Equal(3, next.ingredients.Length);
        Assert.True(next.DistinctFruits.Length <= 2);

        // Takes the first enum value the new recipe cannot use; juicing it drops the level back to
        // 1 and draws another recipe.
        Fruits wrong = System.Enum.GetValues(typeof(Fruits)).Cast<Fruits>().First(fruit => !next.CanUse(fruit));
        Play.KnockOutAndCarry(wrong);
        Play.Frames(1, "Joystick1Button2");
        Play.Frames(1);
        Assert.Equal(1, RecipeManager.Instance.currentLevel);
        Assert.NotSame(next, Play.CurrentRecipe());
        Assert.Contains("[Sound] recipe failed (RecipeManager, volume 1)", Play.Printed);
    }
}

public class MixerTests
{
    [Fact]
    public void EveryThirdRecipeRunsTheVortexWhichPullsEnemiesIntoTheMixerForSevenSeconds()
    {
        Play.LoadQuietGame();
        // A walking enemy must still exist after 10 frames. It is then destroyed, so only the
        // enemy placed later is on the field.
        Enemy walking = Play.PlaceEnemy(Fruits.SmallBlue, 1, 0);
        Play.Frames(10);
        Assert.True(walking);
        Object.Destroy(walking.gameObject);
        Transform camera = Camera.main.transform;
        Vector3 rest = camera.position;
        // Completing three recipes directly through FruitCollected raises the level from 1 to 4
        // and starts the vortex by the next frame.
        for (int i = 0; i < 3; i++)
        {
            foreach (Fruits fruit in Play.CurrentRecipe().ingredients)
                RecipeManager.Instance.FruitCollected(fruit);
        }
        Play.Frames(1);
        Player[] players = Object.FindObjectsOfType<Player>();
        Assert.True(RecipeManager.Instance.Mixer.gameObject.activeSelf);
        Assert.All(players, player => Assert.True(player.MixerMode && player.IsInvincible && player.KillsOnTouch));
        Assert.NotEqual(rest, camera.position);
        Assert.NotNull(Play.Find("Rain(Clone)"));

        Recipe recipe = Play.CurrentRecipe();
        // An enemy with a fruit the recipe cannot use, placed at (-3, 6), is on layer 14 within
        // two frames and destroyed within 100 more. The recipe stays the same.
        Enemy pulled = Play.PlaceEnemy(((Fruits[])System.Enum.GetValues(typeof(Fruits))).First(fruit => !recipe.CanUse(fruit)), -3, 6);
        Play.Frames(2);
        Assert.Equal(14, pulled.gameObject.layer);
        Play.Frames(100);
        Assert.False(pulled);
        Assert.Equal(recipe, Play.CurrentRecipe());
        Assert.Equal(4, RecipeManager.Instance.currentLevel);

        // Running right for 20 frames gets Player 1 thrown back along (-2, 10) and knocked out.
        Play.Frames(20, "Joystick1X=1");
        Assert.Contains("[Log] Throwing Player 1 in dir (-2.0, 10.0)", Play.Printed);
        Assert.Equal("[Animation] Player 1: KnockedOut", Play.Printed.Last(line => line.StartsWith("[Animation] Player 1")));
        Assert.True(players[0].GetComponent<PlatformingEntity>().IsThrown);

        // 1 + 2 + 100 + 20 = 123 frames have run since the recipes; 7 * 50 - 122 = 228 more makes
        // 351, after which the mixer is off and the camera is back at rest.
        Play.Frames(7 * 50 - 122);
        Assert.False(RecipeManager.Instance.Mixer.gameObject.activeSelf);
        Assert.False(players[1].MixerMode);
        Assert.Equal(rest, camera.position);
    }

    [Fact]
    public void PlayerThrownIntoTheMixerByATeammateIsThrownBackAndKnockedOutOnce()
    {
        Play.LoadQuietGame();
        // Player 2 at x -5.5 picks Player 1 up, carries it right and throws it. Player 1 is thrown
        // back and knocked out exactly once, leaving one player alive without game over.
        Play.Find("Player 2").transform.position = new Vector3(-5.5f, 0, 0);
        Play.Frames(2);
        Play.Frames(1, "Joystick2Button1");
        Play.Frames(10, "Joystick2X=1");
        Play.Frames(1, "Joystick2Button1");
        Play.Frames(80);
        Assert.Single(Play.Printed, "[Log] Throwing Player 1 in dir (2.0, 10.0)");
        Assert.Single(Play.Printed, "[Animation] Player 1: KnockedOut");
        Assert.Equal(1, GameManager.Instance.PlayersAlive);
        Assert.False(GameManager.Instance.GameOver);
    }

    [Fact]
    public void PlayerKnockedOutAboveTheMixerFallsInAndCountsOnce()
    {
        Play.LoadQuietGame();
        Transform player = Play.Find("Player 1").transform;
        // Player 1 is placed at y 4, presses down with A, and is knocked out by an enemy at the
        // same height. It falls in and is thrown back exactly once.
        player.position = new Vector3(0, 4, 0);
        Play.Frames(5);
        Play.Frames(1, "Joystick1Button0", "Joystick1Y=-1");
        Play.Frames(1, "Joystick1Y=-1");
        Play.PlaceEnemy(Fruits.SmallBlue, 0, player.position.y);
        Play.Frames(60);
        Assert.Single(Play.Printed, "[Log] Throwing Player 1 in dir (2.0, 10.0)");
        Assert.Equal(1, GameManager.Instance.PlayersAlive);
    }
}

public class KnockOutTests
{
    [Fact]
    public void EnemyTouchKnocksOutTeammateRevivesAndAllOutEndsTheGame()
    {
        Play.LoadQuietGame();
        Player player1 = Play.Find("Player 1").GetComponent<Player>();
        Player player2 = Play.Find("Player 2").GetComponent<Player>();
        Play.Frames(1);
        // The enemy at x -4 knocks Player 1 out within two frames and is then moved off to x -10.
        Enemy enemy = Play.PlaceEnemy(Fruits.SmallBlue, -4, 0);
        Play.Frames(2);
        Assert.Equal(1, GameManager.Instance.PlayersAlive);
        enemy.transform.position = new Vector3(-10, 0, 0);

        // Player 2, moved to x -5, revives Player 1 with B. Both players are alive again, and
        // Player 1's invincibility ends within 50 frames.
        player2.transform.position = new Vector3(-5, 0, 0);
        Play.Frames(2);
        Play.Frames(1, "Joystick2Button1");
        Play.Frames(1);
        Assert.Equal(2, GameManager.Instance.PlayersAlive);
        Assert.True(player1.IsInvincible);
        Assert.Contains("[Sound] revival (Player 1, volume 1)", Play.Printed);
        Play.Frames(50);
        Assert.False(player1.IsInvincible);

        Play.Frames(1, "Joystick2Button1", "Joystick2X=-1");
        Play.Frames(60);
        // Putting the enemy on each player in turn knocks both out and ends the game.
        enemy.transform.position = player1.transform.position;
        Play.Frames(2);
        enemy.transform.position = player2.transform.position;
        Play.Frames(2);
        Assert.Equal(0, GameManager.Instance.PlayersAlive);
        Assert.True(GameManager.Instance.GameOver);
        // The game-over screen appears between 248 and 250 frames later.
        Play.Frames(248);
        Assert.False(GameManager.Instance.gameOverScreen.activeSelf);
        Play.Frames(2);
        Assert.True(GameManager.Instance.gameOverScreen.activeSelf);
        Assert.Contains("[Text] Game Over: GAME OVER - press any button", Play.Printed);
        GameManager before = GameManager.Instance;
        // A button reloads level 1. The old GameManager is destroyed, and the new one is not in
        // game over.
        Play.Frames(1, "Joystick1Button3");
        Assert.False(before);
        Assert.False(GameManager.Instance.GameOver);
        Assert.Equal(1, Application.loadedLevel);
    }

    [Fact]
    public void PlayerKnockedOutWhileRunningLiesStill()
    {
        Play.LoadQuietGame();
        Player player = Play.Find("Player 1").GetComponent<Player>();
        Play.Frames(10, "Joystick1X=-1");
        // Knocked out while holding left, the player's x stays fixed over 20 more frames.
        Play.PlaceEnemy(Fruits.SmallBlue, player.transform.position.x, 0);
        Play.Frames(2, "Joystick1X=-1");
        Assert.Equal(1, GameManager.Instance.PlayersAlive);
        float x = player.transform.position.x;
        Play.Frames(20, "Joystick1X=-1");
        Assert.Equal(x, player.transform.position.x);
    }
}

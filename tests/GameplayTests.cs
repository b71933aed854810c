/*
 * Drives the title and game scenes through Play, holding gamepad buttons, axes or keys for counted
 * frames. Outcomes are read from object state, from fields fetched by name, and from the GUI,
 * sound, log and text lines the engine prints. The tests cover the title screen, running and
 * jumping, a one-way platform, enemy waves and walking, and punching, carrying and throwing.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class TitleTests
{
    [Fact]
    public void TitleDrawsBackgroundTurningBurstLogoStartTextAndCredits()
    {
        Play.Load(0);
        Play.Frames(1);
        foreach (string texture in new[] { "Background", "Burst", "Logo top", "Logo middle", "Logo bottom" })
            Assert.Contains(Play.Printed, line => line.StartsWith("[GUI] texture " + texture + " "));
        foreach (string text in new[] { "Press Start", "Game design", "Programming", "Visual art", "Sound", "Game Jam" })
            Assert.Contains(Play.Printed, line => line.StartsWith("[GUI] label \"" + text + "\""));
        // After 50 more frames the burst is drawn turned 100 degrees, and without input the title
        // stays loaded.
        Play.Frames(50);
        Assert.Contains(Play.Printed, line => line.StartsWith("[GUI] texture Burst") && line.EndsWith("turned 100 degrees"));
        Assert.Equal(0, Application.loadedLevel);
    }

    [Fact]
    public void AnyKeyOrAGamepadButtonLeavesTheTitle()
    {
        Play.Load(0);
        // One frame holding start on the third gamepad loads level 1 with a Player in it; after a
        // reload, a keyboard key does the same.
        Play.Frames(1, "Joystick3Button7");
        Assert.Equal(1, Application.loadedLevel);
        Assert.NotNull(Object.FindObjectOfType<Player>());
        Play.Load(0);
        Play.Frames(1, "Space");
        Assert.Equal(1, Application.loadedLevel);
    }
}

public class MovementTests
{
    [Fact]
    public void PlayerRunsWithDustFacesTheWayOfTravelAndJumpsShortWhenALetGoEarly()
    {
        Play.LoadQuietGame();
        Player player = Play.Find("Player 1").GetComponent<Player>();
        PlatformingEntity entity = player.GetComponent<PlatformingEntity>();
        // Twenty frames with the stick left carry Player 1 past x -7 with dust on. ViewDirection
        // becomes -1 while localScale.x stays 1, and one idle frame turns the dust off.
        Play.Frames(20, "Joystick1X=-1");
        Assert.True(player.transform.position.x < -7);
        Assert.True(player.DustEffect.enableEmission);
        Assert.Equal(1, player.transform.localScale.x);
        Assert.Equal(-1, entity.ViewDirection);
        Play.Frames(1);
        Assert.False(player.DustEffect.enableEmission);

        float fullJump = 0;
        // One press frame followed by 60 held frames gives the full jump, whose peak is tracked.
        // The player then stands at y 0 again.
        Play.Frames(1, "Joystick1Button0");
        for (int i = 0; i < 60; i++)
        {
            Play.Frames(1, "Joystick1Button0");
            fullJump = Mathf.Max(fullJump, player.transform.position.y);
        }
        Assert.True(entity.IsOnGround);
        Assert.Equal(0, player.transform.position.y, 3);
        Assert.Contains("[Sound] jump (Player 1, volume 1)", Play.Printed);

        float shortJump = 0;
        // A is released after three frames, and this jump's peak must stay under 60% of the full
        // jump's peak, which itself exceeds 4.5.
        Play.Frames(3, "Joystick1Button0");
        for (int i = 0; i < 60; i++)
        {
            Play.Frames(1);
            shortJump = Mathf.Max(shortJump, player.transform.position.y);
        }
        Assert.True(fullJump > 4.5f);
        Assert.True(shortJump < fullJump * 0.6f);
        Assert.True(entity.IsOnGround);
    }

    [Fact]
    public void PlayerJumpsUpThroughThePlatformLandsOnItAndDropsThroughWithDownAndA()
    {
        Play.LoadQuietGame();
        Transform player = Play.Find("Player 1").transform;
        // Holding A for 60 frames leaves the player standing on the platform at y 4, and 30 idle
        // frames keep the player there.
        Play.Frames(60, "Joystick1Button0");
        Assert.Equal(4, player.position.y, 3);
        Play.Frames(30);
        Assert.Equal(4, player.position.y, 3);
        // After five frames of down with A the player still reads y 4; only after 60 more frames
        // with down held is the player back at y 0.
        Play.Frames(5, "Joystick1Button0", "Joystick1Y=-1");
        Assert.Equal(4, player.position.y, 3);
        Play.Frames(60, "Joystick1Y=-1");
        Assert.Equal(0, player.position.y, 3);
    }
}

public class EnemyTests
{
    [Fact]
    public void WavesSpawnTheRecipesFruitsPlusAsManyRandomOnesFromTheDrawnSideThenPause()
    {
        // A fixed seed makes the drawn recipe, the sides and the random fruits repeat on every
        // run.
        Random.seed = 1;
        Play.Load(1);
        Play.Frames(22);
        Recipe recipe = Play.CurrentRecipe();
        Assert.DoesNotContain(Play.Printed, line => line.StartsWith("[Sound] enemy spawn"));
        EnemyManager manager = Object.FindObjectOfType<EnemyManager>();
        HashSet<FruitWave.SpawnLocation> sides = new HashSet<FruitWave.SpawnLocation>();
        // At most 10 waves are checked; the loop stops once Left, Right and Both have all been
        // seen.
        for (int wave = 0; wave < 10 && sides.Count < 3; wave++)
        {
            FruitWave.SpawnLocation side = Play.Get<FruitWave.SpawnLocation>(Play.Get<FruitWave>(manager, "currentWave"), "spawnLocation");
            int from = Play.Printed.Count;
            // Steps until this wave's start is logged, for at most 1000 frames.
            for (int i = 0; i < 1000 && !Play.Printed.Skip(from).Contains("[Log] Wave started!"); i++)
                Play.Frames(1);
            // Keeps the wave's spawn sounds and both log markers. A spawn sound right after a
            // despawn sound is dropped, so an enemy coming back through a despawn zone is not
            // counted as a spawn.
            string[] spawns = Play.Printed.Where((line, i) => i >= from && (line.StartsWith("[Sound] enemy spawn") && !Play.Printed[i - 1].StartsWith("[Sound] enemy despawn") || line == "[Log] Spawning finished!" || line == "[Log] Wave started!")).ToArray();
            int finished = System.Array.IndexOf(spawns, "[Log] Spawning finished!");
            // The recipe's fruits plus as many random ones give an even count of at least two
            // spawns before spawning finishes.
            Assert.True(finished >= 2 && finished % 2 == 0);
            for (int i = 0; i < finished; i++)
                Assert.Contains(side == FruitWave.SpawnLocation.Left || side == FruitWave.SpawnLocation.Both && i % 2 == 1 ? "Spawn left" : "Spawn right", spawns[i]);
            // The next kept line must be the next wave's start, so nothing spawns during the
            // pause.
            Assert.Equal("[Log] Wave started!", spawns[finished + 1]);
            sides.Add(side);
        }
        Assert.Equal(3, sides.Count);
        Assert.Contains(Object.FindObjectsOfType<Enemy>(), enemy => recipe.CanUse(enemy.fruit));
    }

    [Fact]
    public void EnemyWalksTurnsAtAWallAndADespawnZoneSendsItBackToASpawnZone()
    {
        Play.LoadQuietGame();
        // Placed at (11, 6) walking right, the enemy meets a wall within 15 frames, turns to -1
        // and ends up left of x 11.5.
        Enemy enemy = Play.PlaceEnemy(Fruits.SmallBlue, 11, 6);
        PlatformingEntity entity = enemy.GetComponent<PlatformingEntity>();
        entity.Direction = 1;
        Play.Frames(15);
        Assert.Equal(-1, entity.Direction);
        Assert.True(enemy.transform.position.x < 11.5f);

        // Walking left from x -9, the enemy reaches the left despawn zone and reappears above y 4
        // walking right.
        enemy.transform.position = new Vector3(-9, 0, 0);
        entity.Direction = -1;
        Play.Frames(60);
        Assert.Contains("[Sound] enemy despawn (Despawn left, volume 1)", Play.Printed);
        Assert.Equal(1, entity.Direction);
        Assert.True(enemy.transform.position.y > 4);
    }
}

public class CombatTests
{
    [Fact]
    public void PunchHitsOnceAPunchKnocksBackAndKnocksOutForPointsTimesMultiplier()
    {
        Play.LoadQuietGame();
        // With multiplier 3, the knockout's 300 points mean 100 base points for this fruit.
        ScoreManager.Instance.multiplyer = 3;
        Enemy enemy = Play.PlaceEnemy(Fruits.MediumGreen, -3, 0);
        Play.Frames(1, "Joystick1Button2");
        // The first punch leaves one hitpoint and pushes the enemy from x -3 past -2.5.
        Play.Frames(30);
        Assert.Equal(1, Play.Get<int>(enemy, "hitpoints"));
        Assert.True(enemy.transform.position.x > -2.5f);
        Assert.True(enemy.Alive);

        enemy.transform.position = new Vector3(-3, 0, 0);
        Play.Frames(1, "Joystick1Button2");
        Play.Frames(2);
        Assert.False(enemy.Alive);
        Assert.Equal(300, ScoreManager.Instance.currentScore);
        Assert.True(enemy.GetComponent<PlatformingEntity>().CanBePickedUp);
    }

    [Fact]
    public void CarriedEnemyIsThrownAndAThrownPlayerSendsLivingEnemiesToTheMixer()
    {
        Play.LoadQuietGame();
        Enemy enemy = Play.KnockOutAndCarry(Fruits.SmallRed);
        PlatformingEntity carried = enemy.GetComponent<PlatformingEntity>();
        Transform player = Play.Find("Player 1").transform;
        Assert.Equal(player.GetComponent<PlatformingEntity>(), carried.playerHoldingThisEntity);
        // A carried enemy rides 2.1 above the carrying player.
        Assert.Equal(player.position.y + 2.1f, enemy.transform.position.y, 3);
        Play.Frames(1, "Joystick1Button1");
        Play.Frames(10);
        Assert.True(carried.IsThrown);
        Assert.True(enemy.transform.position.x > player.position.x + 0.5f);

        Transform teammate = Play.Find("Player 2").transform;
        // Player 2 stands one unit to the right. Player 1 picks the teammate up with B, carries it
        // at the same 2.1 height and throws it with B again.
        teammate.position = player.position + new Vector3(1, 0, 0);
        Play.Frames(1);
        Play.Frames(1, "Joystick1Button1");
        Play.Frames(1);
        Assert.Equal(player.position.y + 2.1f, teammate.position.y, 3);
        Play.Frames(1, "Joystick1Button1");
        Play.Frames(3);
        Assert.True(teammate.GetComponent<Player>().KillsOnTouch);
        // An enemy placed on the thrown teammate moves to layer 14 within two frames. Meanwhile
        // the thrower stays out of mixer mode and both players stay alive.
        Enemy target = Play.PlaceEnemy(Fruits.BigPink, teammate.position.x, teammate.position.y);
        Play.Frames(2);
        Assert.Equal(14, target.gameObject.layer);
        Assert.False(player.GetComponent<Player>().MixerMode);
        Assert.Equal(2, GameManager.Instance.PlayersAlive);
    }

    [Fact]
    public void ACarriedEnemyIsNotPickedUpByASecondPlayer()
    {
        Play.LoadQuietGame();
        Enemy enemy = Play.KnockOutAndCarry(Fruits.SmallRed);
        PlatformingEntity carried = enemy.GetComponent<PlatformingEntity>();
        // Player 2 stands just beside the carried enemy and presses B, yet the holder stays Player
        // 1.
        Play.Find("Player 2").transform.position = enemy.transform.position + new Vector3(-0.9f, 0.2f, 0);
        Play.Frames(1);
        Play.Frames(1, "Joystick2Button1");
        Assert.Equal(Play.Find("Player 1").GetComponent<PlatformingEntity>(), carried.playerHoldingThisEntity);
    }
}

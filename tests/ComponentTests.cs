/*
 * Xunit tests that drive the game headless. Each test loads a level through Play, steps frames
 * with Play.Frames (some calls also name a key), then checks the lines collected in Play.Printed
 * and the state of components and singletons. Setup and checks can depend on how the stub engine
 * behaves. For example, Assert.False(hints) passes once an object is destroyed, because a
 * destroyed Object converts to false.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class HudTests
{
    [Fact]
    public void DisplaysFontSizePunchFillRotatorsCameraEffectsEnemyColoursAndHints()
    {
        Play.LoadQuietGame();
        Transform sunburst = Play.Find("Sunburst").transform;
        Transform whirl = Play.Find("Whirl").transform;
        Transform fill = Play.Find("PunchFill").transform;
        Play.Frames(51, "P");
        Assert.Contains("[Text] Score display: Score: 100", Play.Printed);
        Assert.Contains("[Text] Time display: Time: 1", Play.Printed);
        Assert.Contains("[Text] Multiplier display: x1", Play.Printed);
        Assert.Equal(40, Play.Find("Score display").GetComponent<GUIText>().fontSize);
        // The fill bar lerps from -2 to 2 by score over 5000: 100 points give -2 + 4 × 0.02 =
        // -1.92, and its alpha is 0.02 × 15 = 0.3.
        Assert.Equal(Mathf.Lerp(-2, 2, 100 / 5000f), fill.position.y, 4);
        Assert.Equal(100 / 5000f * 15, fill.GetComponent<SpriteRenderer>().color.a, 4);
        Assert.NotEqual(0, sunburst.rotation.z);
        Assert.NotEqual(0, whirl.rotation.z);
        Assert.NotEqual(0, Camera.main.GetComponent<Fisheye>().strengthY);
        Assert.NotEqual(0.7f, Camera.main.GetComponent<Bloom>().bloomIntensity);

        Enemy enemy = Play.PlaceEnemy(Fruits.BigPink, -3, 0);
        Play.Frames(1);
        // The enemy is put back at (-3, 0) after one frame, so the keyed frame finds it at a known
        // spot.
        enemy.transform.position = new Vector3(-3, 0, 0);
        Play.Frames(1, "Joystick1Button2");
        Play.Frames(2);
        SpriteRenderer sprite = enemy.GetComponent<SpriteRenderer>();
        // Red stays full while green drops below 0.2, so the sprite is shown flashing. After 20
        // more frames green is back above 0.95.
        Assert.True(sprite.color.r == 1 && sprite.color.g < 0.2f);
        Play.Frames(20);
        Assert.True(sprite.color.g > 0.95f);

        Vector3 rest = Camera.main.transform.position;
        Camera.main.GetComponent<CameraShake>().EnemyJuicedShake();
        Play.Frames(2);
        Assert.NotEqual(rest, Camera.main.transform.position);
        Play.Frames(10);
        // The shake must end exactly at the camera's earlier position, not just near it.
        Assert.Equal(rest, Camera.main.transform.position);
    }

    [Fact]
    public void SpawnedEnemiesShowHintsUntilTheFirstJuiceAndKnockedOutOnesFadeToGrey()
    {
        Play.Load(1);
        Play.Frames(30);
        Enemy enemy = Object.FindObjectOfType<Enemy>();
        EnemyHelper hints = enemy.GetComponentInChildren<EnemyHelper>();
        Assert.False(hints.pickUpHelper.activeSelf);
        // With the EnemyManager disabled, it cannot act on the enemy while the test knocks it out
        // by direct hits.
        Object.FindObjectOfType<EnemyManager>().enabled = false;
        while (enemy.Alive)
            enemy.Hit(1);
        Play.Frames(1);
        Assert.True(hints.pickUpHelper.activeSelf);
        Play.Frames(250);
        // After 250 frames of fading, green sits between 0.7 and 0.8, which the test name calls
        // grey.
        Assert.InRange(enemy.GetComponent<SpriteRenderer>().color.g, 0.7f, 0.8f);
        RecipeManager.Instance.FruitCollected(Play.CurrentRecipe()[0]);
        Play.Frames(2);
        // Collecting the recipe's first fruit must destroy the hint object within two frames.
        Assert.False(hints);
        Play.Frames(250);
        Assert.False(enemy);
    }
}

public class DebugKeyTests
{
    [Fact]
    public void OAndLStepTheMultiplierNeverBelowOneAndPAddsHundredTimesIt()
    {
        Play.LoadQuietGame();
        Play.Frames(1, "O");
        Play.Frames(1);
        Play.Frames(1, "O");
        // The multiplier starts at 1 and each O press adds one, so two presses give 3. A frame
        // with no key separates the presses.
        Assert.Equal(3, ScoreManager.Instance.multiplyer);
        Play.Frames(1, "P");
        // P adds 100 times the multiplier: 100 × 3 = 300.
        Assert.Equal(300, ScoreManager.Instance.currentScore);
        for (int i = 0; i < 4; i++)
        {
            Play.Frames(1, "L");
            Play.Frames(1);
        }
        // Four L presses from 3 give 2, 1, 1, 1, so the multiplier never drops below one.
        Assert.Equal(1, ScoreManager.Instance.multiplyer);
        Play.Frames(1, "P");
        Assert.Equal(400, ScoreManager.Instance.currentScore);
        ScoreManager.Instance.LevelChanged(-2);
        // A level change of -2 from a multiplier of 1 still shows 1 in the GUI.
        Assert.Equal(1, GuiManager.Instance.MultiplierValue);
    }
}

public class EnemySpawnerTests
{
    [Fact]
    public void SpawnerSpawnsEveryPeriodAfterTheOffsetDelay()
    {
        Play.LoadQuietGame();
        GameObject go = new GameObject("Spawner");
        // The object is inactive while components are added. AddComponent then wakes nothing until
        // spawnFrequency and offsetPercent are set and SetActive(true) runs.
        go.SetActive(false);
        go.transform.position = new Vector3(0, 8, 0);
        go.AddComponent<EnemySpawnZone>().direction = 1;
        EnemySpawner spawner = go.AddComponent<EnemySpawner>();
        spawner.enemyPrefab = Play.EnemyPrefab(Fruits.SmallBlue).GetComponent<Enemy>();
        spawner.spawnFrequency = 1;
        spawner.offsetPercent = 0.5f;
        go.SetActive(true);
        Play.Frames(74);
        // No enemy exists through frame 74, one exists by frame 76 and three by frame 186.
        Assert.Empty(Object.FindObjectsOfType<Enemy>());
        Play.Frames(2);
        Assert.Single(Object.FindObjectsOfType<Enemy>());
        Play.Frames(110);
        Assert.Equal(3, Object.FindObjectsOfType<Enemy>().Length);
        // Every spawned enemy takes the spawn zone's direction of 1.
        Assert.All(Object.FindObjectsOfType<PlatformingEntity>().Where(e => e.GetComponent<Enemy>()), e => Assert.Equal(1, e.Direction));
    }
}

public class SoundTests
{
    [Fact]
    public void SfxManagerPlaysButtonsAGroupAndTheLoopedSoundOnAndOff()
    {
        Play.LoadQuietGame();
        Play.Frames(1);
        SfxManager sfx = SfxManager.Instance;
        sfx.PlayButtonClicked();
        sfx.PlayButtonHovered();
        sfx.PlaySoundEffectGroupExample();
        Assert.Contains("[Sound] button clicked (SfxManager, volume 1)", Play.Printed);
        // The hover sound plays at half volume, so it prints volume 0.5.
        Assert.Contains("[Sound] button hovered (SfxManager, volume 0.5)", Play.Printed);
        // The group sound picks one of three clips, so only the prefix of the last printed line is
        // matched.
        Assert.Matches(@"^\[Sound\] group [123] \(SfxManager", Play.Printed.Last());
        sfx.PlayLoopedSoundExample = true;
        Assert.True(sfx.PlayLoopedSoundExample);
        Assert.Equal("[Sound] loop looping (SfxManager, volume 0.8)", Play.Printed.Last());
        sfx.PlayLoopedSoundExample = false;
        Assert.False(sfx.PlayLoopedSoundExample);
        Assert.Equal("[Sound] loop stops (SfxManager)", Play.Printed.Last());
    }
}

public class PersistentDataTests
{
    [Fact]
    public void PersistentPlayerDataSurvivesAReloadAndOnlyOneCopyStays()
    {
        Play.Load(1);
        PersistentPlayerData data = PersistentPlayerData.Instance;
        Application.LoadLevel(1);
        Play.Frames(2);
        Assert.True(data);
        // After reloading level 1, the same instance survives and no second copy remains.
        Assert.Same(data, Object.FindObjectsOfType<PersistentPlayerData>().Single());
        Assert.NotNull(Object.FindObjectOfType<GameManager>());
    }
}

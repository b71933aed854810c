using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Loads the host's own scenes and drives them with held keys and axes, as the host does.
/// </summary>
static class Play
{
    public static readonly List<string> Printed = new List<string>();

    static Play()
    {
        Engine.Printed += Printed.Add;
    }

    public static void Load(int level)
    {
        Scenes.Register();
        Input.ReleaseAll();
        Engine.Load(level);
        Printed.Clear();
    }

    /// <summary>
    /// Holds keys ("Joystick1Button0") and axes ("Joystick1X=1") for that many frames, as the host does.
    /// </summary>
    public static void Frames(int frames, params string[] held)
    {
        Xunit.Assert.Empty(Program.Hold(held));
        for (int i = 0; i < frames; i++)
            Engine.Step();
    }

    public static GameObject Find(string name)
    {
        foreach (GameObject go in UnityEngine.Object.FindObjectsOfType<GameObject>())
        {
            if (go.name == name)
                return go;
        }
        return null;
    }

    public static T Get<T>(object target, string field)
    {
        return (T)Scenes.Field(target, field).GetValue(target);
    }

    /// <summary>
    /// The game scene with no enemy waves, so that a test places its own enemies.
    /// </summary>
    public static void LoadQuietGame()
    {
        Load(1);
        UnityEngine.Object.FindObjectOfType<EnemyManager>().enabled = false;
    }

    public static GameObject EnemyPrefab(Fruits fruit)
    {
        return Get<FruitPrefab[]>(UnityEngine.Object.FindObjectOfType<EnemyManager>(), "enemyPrefabs")[(int)fruit].prefab;
    }

    public static Enemy PlaceEnemy(Fruits fruit, float x, float y)
    {
        GameObject enemy = (GameObject)UnityEngine.Object.Instantiate(EnemyPrefab(fruit), new Vector3(x, y, 0), Quaternion.identity);
        enemy.SendMessage("SetFruit", fruit);
        return enemy.GetComponent<Enemy>();
    }

    /// <summary>
    /// Player 1 punches the enemy, put back in front of it before each punch, until it is knocked out, then
    /// picks it up with B.
    /// </summary>
    public static Enemy KnockOutAndCarry(Fruits fruit)
    {
        Transform player = Find("Player 1").transform;
        Enemy enemy = PlaceEnemy(fruit, player.position.x + 1, player.position.y);
        while (enemy.Alive)
        {
            enemy.transform.position = player.position + new Vector3(1, 0, 0);
            Frames(1, "Joystick1Button2");
            Frames(30);
        }
        enemy.transform.position = player.position + new Vector3(1, 0, 0);
        Frames(2);
        Frames(1, "Joystick1Button1");
        Frames(1);
        return enemy;
    }

    public static Recipe CurrentRecipe()
    {
        return Get<Recipe>(RecipeManager.Instance, "currentRecipe");
    }
}

/*
 * Builds a small physics scene through a registered scene delegate and steps the engine frame by
 * frame. A probe must see Awake on load, then Start, Update, its coroutine and a trigger, while a
 * falling character lands on a floor exactly once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class EngineTests
{
    class Probe : MonoBehaviour
    {
        public List<string> calls = new List<string>();

        void Awake() { calls.Add("Awake"); }
        void Start() { calls.Add("Start"); StartCoroutine(Wait()); }
        /// <summary>
        /// Recorded only once, so the list does not gain an entry every frame.
        /// </summary>
        void Update() { if (!calls.Contains("Update")) calls.Add("Update"); }
        void OnTriggerEnter(Collider other) { calls.Add("Trigger " + other.name); }

        IEnumerator Wait()
        {
            yield return new WaitForSeconds(0.1f);
            calls.Add("Waited " + Time.time.ToString("0.00"));
        }
    }

    [Fact]
    public void SceneWakesStartsUpdatesAndAFallingEntityLandsThroughTheTrigger()
    {
        Probe probe = null;
        PlatformingEntity entity = null;
        Engine.Scenes.Clear();
        Engine.Scenes.Add(delegate
        {
            var root = new GameObject("Scene");
            // The root stays inactive while components are added, so no Awake runs yet. The
            // empty-list check relies on this, and activating the root triggers Awake.
            root.SetActive(false);
            var constants = new GameObject("Constants");
            constants.transform.parent = root.transform;
            constants.AddComponent<Constants>();
            var floor = new GameObject("Floor");
            floor.transform.parent = root.transform;
            // A 10 by 1 by 1 box centred at y -0.5 puts the floor's top face at y 0.
            floor.AddComponent<BoxCollider>().size = new Vector3(10, 1, 1);
            floor.transform.position = new Vector3(0, -0.5f, 0);
            var zone = new GameObject("Zone");
            zone.transform.parent = root.transform;
            zone.transform.position = new Vector3(0, 0.5f, 0);
            zone.AddComponent<BoxCollider>().isTrigger = true;
            probe = zone.AddComponent<Probe>();
            var body = new GameObject("Body");
            body.transform.parent = root.transform;
            body.transform.position = new Vector3(0, 3, 0);
            // With the default controller height of 2, a centre at y 1 puts the capsule's bottom
            // at the transform origin, so landing leaves position.y at 0.
            body.AddComponent<CharacterController>().center = new Vector3(0, 1, 0);
            entity = body.AddComponent<PlatformingEntity>();
            Assert.Empty(probe.calls);
            root.SetActive(true);
        });
        Engine.Load(0);
        // Only Awake has run after loading; Start comes with the first step.
        Assert.Equal(new[] { "Awake" }, probe.calls);
        var landed = 0;
        // Subscribed before any step, so the landing after falling from y 3 is counted.
        entity.OnTouchGround += e => landed++;
        for (int i = 0; i < 60; i++)
            Engine.Step();

        Assert.Equal("Awake", probe.calls[0]);
        Assert.Equal("Start", probe.calls[1]);
        Assert.Equal("Update", probe.calls[2]);
        Assert.Contains("Trigger Body", probe.calls);
        Assert.Contains(probe.calls, c => c.StartsWith("Waited"));
        Assert.Equal(1, landed);
        Assert.True(entity.IsOnGround);
        Assert.Equal(0, entity.transform.position.y, 3);
    }
}

/*
 * Shared base for the test classes. The constructor puts the engine, player prefs, input axes,
 * random seed, screen size and the game's static settings into a known state. It also hooks level
 * loading so that each level the game asks for is recorded in loads and then built. The helpers
 * advance time in fixed 1/60 s steps and look up objects, components, drawn GUI text and prefabs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine's state is static: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the engine afresh, with the game's statics as a new run has them, and builds its
// level through the start's Scenes, as the example does.
public abstract class GameTest
{
    protected readonly List<string> loads = new List<string>();

    protected GameTest()
    {
        Engine.Reset();
        PlayerPrefs.DeleteAll();
        Input.axes.Clear();
        UnityEngine.Random.seed = 7;
        Screen.width = 1280;
        Screen.height = 720;
        Application.sceneBuilder = level => { loads.Add(level); Scenes.Build(level); };
        GUISettingss.selectionLevel = 0;
        GUISettingss.volumeFX = 1;
        GUISettingss.volumeBG = 0.5f;
        GUISettingss.relaxMode = GUISettingss.xRated = GUISettingss.fasterRender = GUISettingss.showInstructions = false;
        GUIAbout.unlocked = GUIAbout.macappstore = false;
        GUIAbout.koins = 0;
        Instructions.showInst = false;
        PlayIntroSound.mayorversion = PlayIntroSound.publmayorversion = null;
    }

    protected static void Load(string level)
    {
        // Load sets the level name and builds the level directly, so a test's own first level
        // never appears in loads; only levels the game itself requests do.
        Application.loadedLevelName = level;
        Scenes.Build(level);
    }

    protected static void Run(float seconds)
    {
        // The 0.001 s margin stops float rounding from adding a step: Run(0.1f) ends after six
        // steps of 1/60 s even if their sum lands a hair short of 0.1. Engine errors are asserted
        // only once the whole span is done.
        for (float end = Time.time + seconds - 0.001f; Time.time < end;) Engine.Step(1 / 60f);
        Assert.Empty(Engine.errors);
    }

    protected static void RunUntil(Func<bool> done, float seconds = 30)
    {
        // done is checked before each step, so no step runs if it already holds, and the test
        // fails once more than the given seconds of game time pass. Unlike Run, engine errors are
        // not asserted here.
        for (float end = Time.time + seconds; !done(); Engine.Step(1 / 60f)) Assert.True(Time.time < end);
    }

    protected static GameObject Find(string name) => Engine.Objects.First(o => o.name == name);
    protected static T Get<T>() where T : Component => Engine.Objects.Select(o => o.GetComponent<T>()).First(c => c != null);
    protected static string Shown => string.Join(" | ", GUI.drawn.Select(c => c.text));
    protected static GameObject[] Pieces => Get<SpawnerBehaviour>().currentPiece.GetComponent<PieceInfo>().viableNextPiece;
    protected static GameObject Piece(string name) => Pieces.First(p => p.name == name);

    protected static GameObject Copy(GameObject prefab, Vector3 position, Transform parent = null)
    {
        var copy = (GameObject)UnityEngine.Object.Instantiate(prefab, position, Quaternion.identity);
        copy.transform.parent = parent;
        return copy;
    }

    protected static void Click(float x, float y)
    {
        GUI.click = new Vector2(x, y);
        Engine.Step(1 / 60f);
    }

    // Sets the piece the spawner makes next and waits for the respawner that spawns it.
    protected static List<GameObject> SpawnNext(GameObject prefab)
    {
        // The snapshot makes the result hold only copies made after the swap, never earlier
        // objects of the same name.
        var before = Engine.Objects.Where(o => o.name == prefab.name).ToList();
        Get<SpawnerBehaviour>().currentPiece = prefab;
        RunUntil(() => Engine.Objects.Any(o => o.name == prefab.name && !before.Contains(o)));
        return Engine.Objects.Where(o => o.name == prefab.name && !before.Contains(o)).ToList();
    }
}

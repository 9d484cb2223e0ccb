// The start: builds a scene from the game's real classes and runs it on the stand-in engine's loop,
// frames of 1/60 s, printing each level load, the GUI's text when it changes and now and then the
// game's state. Usage: dotnet run --project example [Intro|AppStoreIntro|Options|Game] [Key=Value ...]
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Each Step moves the clock on by Frame, so the loop runs at most GameSeconds / Frame = 7200
/// frames before it stops on time.
/// </summary>
public static class Program
{
    const float Frame = 1 / 60f, GameSeconds = 120;

    public static int Main(string[] args)
    {
        // The level is the first argument without an '=', or Intro when there is none. Each
        // Key=Value argument is split at its first '=' only, so a value may itself hold '='. The
        // pairs go into PlayerPrefs before any scene is built.
        string level = args.FirstOrDefault(a => !a.Contains('=')) ?? "Intro";
        foreach (var pair in args.Where(a => a.Contains('=')).Select(a => a.Split('=', 2)))
            PlayerPrefs.SetString(pair[0], pair[1]);

        bool running = true, pressed = false;
        float nextState = 0;
        // Runs here for the first level and, through Engine.Step, for each later LoadLevel. The
        // loop stops when Scenes has no such level or the level is About. The next state line
        // comes half a second after each load.
        Application.sceneBuilder = name =>
        {
            Console.WriteLine($"[{Time.time,6:F2}] level {name}");
            bool built = Scenes.Build(name);
            if (!built) Console.WriteLine("         no scene for it here: the run ends");
            running = built && name != "About";
            nextState = Time.time + 0.5f;
        };
        // Engine.Step sets loadedLevelName on later loads, but the first build does not go through
        // it, so it is set here.
        Application.loadedLevelName = level;
        Application.sceneBuilder(level);

        string screen = null;
        while (running && Time.time < GameSeconds)
        {
            // One key press, given once after the first second while the instructions show;
            // Engine.Step clears anyKeyDown again at the end of that frame.
            if (Instructions.showInst && !pressed && Time.time > 1)
            {
                Console.WriteLine($"[{Time.time,6:F2}] a key is pressed");
                Input.anyKeyDown = pressed = true;
            }
            Engine.Step(Frame);
            string text = string.Join(" | ", GUI.drawn.Where(c => !string.IsNullOrEmpty(c.text)).Select(c => c.text.Replace("\n", " ")));
            // Printed only when the text differs from the last print and the frame drew something,
            // so a frame with no controls leaves screen as it was.
            if (text != screen && GUI.drawn.Count > 0) Console.WriteLine($"[{Time.time,6:F2}] screen: {(screen = text)}");
            if (Application.loadedLevelName == "Game" && Time.time >= nextState)
            {
                nextState = Time.time + 2;
                var day = Engine.Objects.Select(o => o.GetComponent<DayCycle>()).FirstOrDefault(d => d != null);
                // Counts the direct children of Mar and AnimalsCOG that carry PieceInfo or
                // LonelyParent or are tagged Fish_1.
                int pieces = new[] { "Mar", "AnimalsCOG" }.SelectMany(n => Engine.Objects.First(o => o.name == n).transform.Cast<Transform>())
                    .Count(t => t.GetComponent<PieceInfo>() != null || t.GetComponent<LonelyParent>() != null || t.tag == "Fish_1");
                Console.WriteLine($"[{Time.time,6:F2}] distance {SeaBehaviour.distance}, checkpoint {SeaBehaviour.nextCheckPoint}, difficulty {GameInfo.difficulty}, " +
                    $"{day?.dayTimeHour}, lives {PlayerController.rustyLives}, pieces on the sea {pieces}, " +
                    $"uneaten fish {PiecesDestroyer.uneatenFishes}, unlocked {GUIAbout.unlocked}");
            }
        }
        Console.WriteLine($"[{Time.time,6:F2}] the run ends in level {Application.loadedLevelName}");
        return 0;
    }
}

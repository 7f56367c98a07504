/*
 * A harness that starts the game on a data folder and drives it by fixed frames of 1/30 s,
 * resetting the engine both when built and when disposed. Seconds steps a set time, Until steps
 * until a condition holds, and Shows and Click act on the text lines from Engine.Look. InBattle
 * writes a temporary folder with an edited World.json and prefs that mark the terms agreed. To
 * edit the player it first boots once to the menu to get a saved player, then starts a new run and
 * plays into battle. Parallel tests are turned off because the engine and the console writer are
 * shared by the whole process.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using Idle;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class GameRun : IDisposable
{
    public const float Frame = 1f / 30f;

    public GameRun(string scene = "boot", string data = null)
    {
        Engine.Reset();
        // Without a folder given, each run gets a new empty temp folder; passing an old run's Data
        // lets a later run load what that run saved.
        Data = data ?? Directory.CreateTempSubdirectory("slider").FullName;
        Program.Start(Data, scene);
    }

    public string Data { get; }

    public void Seconds(float seconds)
    {
        // Steps about seconds*30 frames (2 seconds is about 60); float sums may add one more
        // frame.
        for (var time = 0f; time < seconds; time += Frame)
        {
            Engine.Step(Frame);
        }
    }

    public void Until(Func<bool> condition, float maxSeconds = 30f)
    {
        // The condition is checked before each step, so a condition that already holds returns at
        // once; time counts simulated frames, while the one-millisecond sleep lets real time pass
        // for work done outside the frame loop.
        for (var time = 0f; !condition(); time += Frame)
        {
            Assert.True(time < maxSeconds, "timed out; errors: " + string.Join(" | ", Engine.Errors));
            Engine.Step(Frame);
            Thread.Sleep(1);
        }
    }

    public void Click(string name)
    {
        // The click must land, then 0.1 s of frames passes so that its effects take place before
        // the caller asserts.
        Assert.Equal(ClickResult.Clicked, Engine.Click(name));
        Seconds(0.1f);
    }

    public bool Shows(string text)
    {
        // A substring match on any look line, so object paths and shown text both match.
        return Engine.Look().Any(x => x.Contains(text));
    }

    public void ToMenu()
    {
        Until(() => Shows("agreeButton"));
        Click("agreeButton");
        Until(() => Engine.ActiveScene == "menu" && Shows("PlayButton"));
    }

    public static GameRun InBattle(Action<JObject> player = null, Action<JObject> world = null, string tutorial = "Finished")
    {
        var data = Directory.CreateTempSubdirectory("slider").FullName;
        var shipped = JObject.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "StreamingAssets", "World.json")));
        world?.Invoke(shipped);
        File.WriteAllText(Path.Combine(data, "World.json"), shipped.ToString());
        // Marks the terms as agreed and the last changelog shown as the world's own version.
        var prefs = new JObject { ["agreedtermsofuse"] = 1, ["lastchangelogshown"] = shipped["WorldInfo"]["Version"] };
        // A null tutorial leaves the key out of the prefs.
        if (tutorial != null)
        {
            prefs["tutorial"] = tutorial;
        }

        File.WriteAllText(Path.Combine(data, "prefs.json"), prefs.ToString());

        if (player != null)
        {
            // The first run only has to reach the menu, which writes the saved player into
            // prefs.json; disposing it resets the engine before the file is read.
            using (var first = new GameRun(data: data))
            {
                first.Until(() => Engine.ActiveScene == "menu");
            }

            prefs = JObject.Parse(File.ReadAllText(Path.Combine(data, "prefs.json")));
            // The player is stored in the prefs as a JSON string, so it is parsed, edited and
            // written back as a string.
            var saved = JObject.Parse((string)prefs["player"]);
            player(saved);
            prefs["player"] = saved.ToString();
            File.WriteAllText(Path.Combine(data, "prefs.json"), prefs.ToString());
        }

        return new GameRun(data: data).ToBattle();
    }

    public GameRun ToBattle()
    {
        Until(() => Engine.ActiveScene == "menu" && Shows("PlayButton"));
        Click("PlayButton");
        // The battle counts as ready once a BattleState with a Battle exists and no loading text
        // is shown.
        Until(() => UnityEngine.Object.FindObjectOfType<BattleState>()?.Battle != null && !Shows("loading"));
        return this;
    }

    public void Dispose()
    {
        Engine.Reset();
    }
}

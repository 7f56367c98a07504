using System;
using System.Collections.Generic;
using System.IO;
using Brivabex;
using Idle;
using UnityEngine;
using Xunit;

public class FrameworkTests : IDisposable
{
    private readonly List<string> log = new List<string>();

    public FrameworkTests()
    {
        Engine.Reset();
        Application.persistentDataPath = Directory.CreateTempSubdirectory("slider").FullName;
    }

    public void Dispose()
    {
        Engine.Reset();
    }

    [Fact]
    public void StateMachineEntersTheEntryStateRunsTheCurrentOneAndFollowsTransitions()
    {
        var states = Engine.Declare("States", typeof(AppStateManager)).GetComponent<AppStateManager>();
        var boot = new RecordingState("boot", log);
        var game = new RecordingState("game", log);
        states.EntryState = boot;
        states.AddTransition(boot, "game", game);
        states.AddTransition(game, "game", game);

        Engine.Step(0.1f);
        Engine.Step(0.1f);
        states.Trigger("game");
        states.Trigger("game");
        Engine.Step(0.1f);
        states.Trigger("menu");

        Assert.Equal(new[]
        {
            "boot.Enter", "boot.UpdateLoop", "boot.UpdateLoop", "boot.Exit", "game.Enter", "game.Exit", "game.Enter",
            "game.UpdateLoop"
        }, log);
        Assert.Contains(Engine.Errors, x => x.Contains("No transition menu"));
    }

    [Fact]
    public void ServicesResolveWhatWasRegisteredAndRefuseTheRest()
    {
        var services = new ServiceLocator();
        var prefs = new Prefs(Idle.Utils.DefaultJsonSerializer);
        services.Register(typeof(IPrefs), prefs);

        Assert.Same(prefs, services.Resolve<IPrefs>());
        Assert.Throws<InvalidOperationException>(() => services.Resolve<IScheduler>());
        Assert.Throws<ArgumentNullException>(() => services.Register(typeof(IScheduler), null));
    }

    [Fact]
    public void PrefsKeepEveryValueTypeAcrossRuns()
    {
        var prefs = new Prefs(Idle.Utils.DefaultJsonSerializer);
        prefs.Save("int", 7);
        prefs.Save("long", 1796937829546L);
        prefs.Save("bool", true);
        prefs.Save("string", "tutorial step");
        prefs.Save("gone", 1);
        prefs.DeleteKey("gone");

        var path = Application.persistentDataPath;
        Engine.Reset();
        Application.persistentDataPath = path;
        prefs = new Prefs(Idle.Utils.DefaultJsonSerializer);

        Assert.Equal(7, prefs.GetInt("int"));
        Assert.Equal(1796937829546L, prefs.GetLong("long"));
        Assert.True(prefs.HasKey("bool"));
        Assert.Equal("tutorial step", prefs.GetString("string"));
        Assert.False(prefs.HasKey("gone"));
    }

    [Fact]
    public void TimedUpdateTicksAtItsIntervalUntilItAsksToStop()
    {
        var ticker = Engine.Declare("Ticker", typeof(Ticker)).GetComponent<Ticker>();
        ticker.Begin(0.5f, 3);

        for (int i = 0; i < 40; i++)
        {
            Engine.Step(0.1f);
        }

        Assert.Equal(3, ticker.Ticks);

        ticker.Begin(0.5f, 10);
        Engine.Step(0.6f);
        ticker.End();
        Engine.Step(1f);
        Assert.Equal(4, ticker.Ticks);
    }

    private class RecordingState : IAppState
    {
        private readonly string name;
        private readonly List<string> log;

        public RecordingState(string name, List<string> log)
        {
            this.name = name;
            this.log = log;
        }

        public void Enter()
        {
            log.Add(name + ".Enter");
        }

        public void Exit()
        {
            log.Add(name + ".Exit");
        }

        public void UpdateLoop()
        {
            log.Add(name + ".UpdateLoop");
        }
    }
}

public class Ticker : MonoGod
{
    private int stopAt;

    public int Ticks { get; private set; }

    public void Begin(float interval, int stopAt)
    {
        this.stopAt = stopAt;
        StartTimedUpdate(interval);
    }

    public void End()
    {
        StopTimedUpdate();
    }

    protected override bool TimedUpdate()
    {
        Ticks++;
        return Ticks >= stopAt;
    }
}

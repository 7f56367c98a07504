/*
 * Parses the --data and --scene options, prepares a data folder and loads a scene through Start,
 * then drives Engine in a frame loop while reading text commands from standard input. A background
 * thread copies console lines into a BlockingCollection, so the main loop never blocks on input.
 * Each frame sleeps to match Application.targetFrameRate and steps the engine with the elapsed
 * time unless paused. It takes a new command only after any wait has expired and
 * Engine.InputPending is false. Run carries out one command and returns how many seconds to wait
 * before the next. The loop ends on a quit command, on Engine.QuitRequested or once input has
 * ended and every queued command has run, then calls Engine.Quit.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    /// <summary>
    /// Set by the pause and resume commands. While true the main loop skips Engine.Step but still
    /// moves lastFrame forward, so resuming does not produce one large catch-up step.
    /// </summary>
    private static bool paused;

    public static int Main(string[] args)
    {
        var data = "save";
        var scene = "boot";

        // Options come as name/value pairs, so the index moves by two. An unknown name, or a name
        // with no value after it (for example "--data" as the last argument), prints usage and
        // exits with code 2.
        for (int i = 0; i < args.Length; i += 2)
        {
            if (args[i] == "--data" && i + 1 < args.Length)
            {
                data = args[i + 1];
            }
            else if (args[i] == "--scene" && i + 1 < args.Length)
            {
                scene = args[i + 1];
            }
            else
            {
                Console.WriteLine("usage: Play [--data DIR] [--scene NAME]");
                return 2;
            }
        }

        Start(data, scene);

        var commands = new BlockingCollection<string>();
        // Reading the console on its own thread keeps frame timing apart from input. IsBackground
        // lets the process exit while ReadLine is still blocked.
        new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                commands.Add(line);
            }

            // Marks the end of input; the main loop sees it through IsCompleted once the queued
            // commands have been taken.
            commands.CompleteAdding();
        }) { IsBackground = true }.Start();

        var clock = Stopwatch.StartNew();
        var lastFrame = clock.Elapsed.TotalSeconds;
        var waitUntil = 0.0;

        while (!Engine.QuitRequested)
        {
            // Frame length in seconds: a targetFrameRate of 60 gives about 0.0167 s, and zero or a
            // negative rate falls back to 30 fps.
            var frame = 1.0 / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 30);
            // Time left in the current frame. It is negative when the previous frame overran, and
            // then no sleep happens.
            var sleep = lastFrame + frame - clock.Elapsed.TotalSeconds;
            if (sleep > 0)
            {
                Thread.Sleep(TimeSpan.FromSeconds(sleep));
            }

            var now = clock.Elapsed.TotalSeconds;
            if (!paused)
            {
                // The step is capped at 0.25 s, so a long stall does not advance the simulation by
                // one huge delta.
                Engine.Step((float)Math.Min(now - lastFrame, 0.25));
            }

            lastFrame = now;

            // Commands are held back while a wait runs or the engine still has input to handle, so
            // each command sees the result of the one before it.
            if (now < waitUntil || Engine.InputPending)
            {
                continue;
            }

            // IsCompleted becomes true only after input has ended and all queued commands were
            // taken, so commands still in the queue run first.
            if (commands.IsCompleted)
            {
                break;
            }

            if (commands.TryTake(out var command))
            {
                try
                {
                    waitUntil = now + Run(command);
                }
                catch (FormatException)
                {
                    // Only swipe and wait parse numbers. A bad number is reported, waitUntil is
                    // left as it was and the loop goes on.
                    Console.WriteLine("not a number: " + command.Trim());
                }
            }
        }

        Engine.Quit();
        return 0;
    }

    /// <summary>
    /// Creates the data folder and points persistentDataPath at its full path. Resources are loaded
    /// from the folder beside the executable. World.json and Texts.json are copied from
    /// StreamingAssets only when absent, so copies already in the data folder are kept. Tables are
    /// registered before the scene is loaded.
    /// </summary>
    public static void Start(string data, string scene)
    {
        Directory.CreateDirectory(data);
        Application.persistentDataPath = Path.GetFullPath(data);
        Engine.ResourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");

        foreach (var file in new[] { "World.json", "Texts.json" })
        {
            var cached = Path.Combine(data, file);
            if (!File.Exists(cached))
            {
                File.Copy(Path.Combine(AppContext.BaseDirectory, "StreamingAssets", file), cached);
            }
        }

        Tables.Register();
        SceneManager.LoadScene(scene);
    }

    /// <summary>
    /// Splits the trimmed command into a verb and one argument holding the rest; "click Canvas/Ok"
    /// gives verb "click" and argument "Canvas/Ok". A blank line gives verb "" and does nothing.
    /// The return value is the number of seconds to wait before the next command, and only wait
    /// returns a nonzero value.
    /// </summary>
    private static double Run(string command)
    {
        var parts = command.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        var verb = parts.Length > 0 ? parts[0] : string.Empty;
        var argument = parts.Length > 1 ? parts[1].Trim() : string.Empty;

        switch (verb)
        {
            case "":
                break;
            case "click":
                // Any result other than Clicked is printed together with the target.
                var result = Engine.Click(argument);
                if (result != ClickResult.Clicked)
                {
                    Console.WriteLine("click " + argument + ": " + result);
                }

                break;
            case "tap":
                if (!Engine.Tap(argument))
                {
                    Console.WriteLine("tap " + argument + ": nothing to tap");
                }

                break;
            case "swipe":
                Engine.Swipe(float.Parse(argument, CultureInfo.InvariantCulture));
                break;
            case "wait":
                return double.Parse(argument, CultureInfo.InvariantCulture);
            case "pause":
                // Pausing sets both the local flag, which stops the Engine.Step calls in Main, and
                // Engine.Pause.
                paused = true;
                Engine.Pause(true);
                break;
            case "resume":
                paused = false;
                Engine.Pause(false);
                break;
            case "look":
                Console.WriteLine("--- screen ---");
                foreach (var line in Engine.Look())
                {
                    Console.WriteLine(line);
                }

                Console.WriteLine("--------------");
                break;
            case "quit":
                // The main loop checks this flag, so it ends after the current frame.
                Engine.QuitRequested = true;
                break;
            default:
                Console.WriteLine("unknown command: " + command.Trim());
                break;
        }

        return 0;
    }
}

/*
 * The tests boot the game from the boot scene on a new temporary data folder and check the first
 * start and two ways the boot halts. The first test also starts again on the same folder to check
 * that coins and the sound option persist, that reset clears the gold, and that the news window
 * does not return. The other two edit or delete a file in the data folder before the terms are
 * agreed, then check that the boot stays on the boot scene.
 */
using System.IO;
using System.Linq;
using Brivabex;
using Idle;
using Idle.User;
using UnityEngine;
using Xunit;

public class BootTests
{
    [Fact]
    public void FirstStartAsksForTheTermsThenLoadsTheWorldAndShowsTheMenuWithTheNewsOnce()
    {
        using (var run = new GameRun())
        {
            run.Until(() => run.Shows("agreeButton"));
            Assert.Contains(Engine.Look(), x => x.Contains("WELCOME TO SLIDER HEROES"));
            Assert.Contains(Engine.Look(), x => x.EndsWith("agreeButton/label: AGREE"));
            Assert.Equal("boot", Engine.ActiveScene);

            // Agreeing to the terms leads to the menu, where the news window shows on this first
            // start.
            run.ToMenu();
            Assert.Contains(Engine.Look(), x => x.EndsWith("versionIdentifier: 0.0.3 (231) - Live"));
            run.Until(() => run.Shows("ScrollWindow"));
            run.Click("closeButton");
            Assert.DoesNotContain(Engine.Look(), x => x.Contains("ScrollWindow"));
            Assert.Equal(2, Root.Instance.Session.Player.Team.Units.Count);
            Assert.Empty(Engine.Errors);
            // The coins and the sound option are set just before Quit, so the second run must load
            // them from the data folder.
            Root.Instance.Session.Actions.AddCoins(500, response => { });
            Options.SetSound(false);
            Engine.Quit();

            // Reusing run.Data lets this run read what the first one saved; the terms are not
            // asked again, since resetButton is clicked directly.
            using (var again = new GameRun(data: run.Data))
            {
                again.Until(() => Root.Instance.Session != null);
                Assert.Equal(500, Root.Instance.Session.Player.Account.Resources.Gold);
                again.Click("resetButton");
                // After reset the gold is back to 0, but the sound option stays off.
                again.Until(() => Engine.ActiveScene == "menu" && again.Shows("PlayButton"));
                Assert.Equal(0, Root.Instance.Session.Player.Account.Resources.Gold);
                Assert.False(Options.IsSoundOn());
                again.Seconds(2f);
                Assert.DoesNotContain(Engine.Look(), x => x.Contains("ScrollWindow"));
            }
        }
    }

    [Fact]
    public void WorldForANewerClientStopsTheBootWithTheUpdateDialog()
    {
        using (var run = new GameRun())
        {
            var world = Path.Combine(run.Data, "World.json");
            // Raises the world's minimum client build to 999; this only changes anything if the
            // file spells the field exactly as "MinClientBuild": 200.
            File.WriteAllText(world, File.ReadAllText(world).Replace("\"MinClientBuild\": 200", "\"MinClientBuild\": 999"));

            run.Until(() => run.Shows("agreeButton"));
            run.Click("agreeButton");
            run.Until(() => run.Shows("A NEW VERSION"));
            // Four more seconds without a scene change show that the boot does not carry on after
            // the dialog.
            run.Seconds(4f);
            Assert.Equal("boot", Engine.ActiveScene);
        }
    }

    [Fact]
    public void NoDownloadAndNoCacheShowsTheErrorAndStopsTheBoot()
    {
        using (var run = new GameRun())
        {
            // Removing the texts file from the data folder leaves no cached copy to fall back on.
            File.Delete(Path.Combine(run.Data, "Texts.json"));

            run.Until(() => run.Shows("agreeButton"));
            run.Click("agreeButton");
            run.Until(() => run.Shows("DialogWindow"));
            run.Seconds(4f);
            Assert.Equal("boot", Engine.ActiveScene);
        }
    }
}

/*
 * Drives the tutorial end to end through GameRun and Engine, and checks the step name saved under
 * the "tutorial" PlayerPrefs key. The first test takes a fresh player from the welcome text
 * through the swipe, artifact and boss steps. The second starts at the "LevelUp" step. The third
 * quits and restarts from the saved data, then resets the game. Three helpers carry the input: Tap
 * waits for a text and the touch block layer, SwipeUntil retries swipes of growing length, and
 * Step reads the saved key.
 */
using System;
using System.Globalization;
using System.IO;
using Idle;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

public class TutorialTests
{
    [Fact]
    public void ANewPlayerGoesThroughTheStepsInOrderAndEachFinishedStepIsSavedOnADeviceWithADecimalComma()
    {
        var culture = CultureInfo.CurrentCulture;
        // The de-DE culture writes decimals with a comma, so every step below runs, and is saved,
        // under that number format.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            using (var run = GameRun.InBattle(tutorial: null))
            {
                Assert.False(PlayerPrefs.HasKey("tutorial"));
                run.Until(() => run.Shows("WELCOME, COMMANDER"));
                // While the welcome text is up, a tap on the knight is rejected, so the tutorial
                // holds input back until it is dismissed.
                Assert.False(Engine.Tap("knight"));
                Tap(run, "WELCOME, COMMANDER");
                // The key is written only once the welcome step is tapped away, and the first
                // saved value is the next step, "Swipe".
                run.Until(() => PlayerPrefs.HasKey("tutorial"));
                Assert.Equal("Swipe", Step());

                run.Until(() => run.Shows("SWIPE ACROSS THE SLIDER"));
                SwipeUntil(run, () => Step() == "Artifact");

                run.Until(() => run.Shows("TAP THE KNIGHT"));
                // During the "tap the knight" step, a tap on the archer is accepted but must leave
                // the saved step at "Artifact", which the check one second later confirms.
                Assert.True(Engine.Tap("archer"));
                run.Seconds(1f);
                Assert.Equal("Artifact", Step());
                Assert.True(Engine.Tap("knight"));
                run.Until(() => run.Shows("STOP THE SLIDER ON THE KNIGHT'S ARTIFACT"));
                SwipeUntil(run, () => Step() == "Boss");

                // The boss text is expected at fight 3, and the fights before it may take up to 60
                // seconds of game time.
                Assert.True(Root.Instance.Session.Player.Progress.Fight < 3);
                run.Until(() => run.Shows("A BOSS!"), 60f);
                Assert.Equal(3, Root.Instance.Session.Player.Progress.Fight);
                var left = 1.0;
                // Recomputes the boss's remaining share of health on each damage change; BossHP
                // 200 with DamageDealt 120 gives (200 - 120) / 200 = 0.4.
                UnityEngine.Object.FindObjectOfType<BattleState>().Battle.Actions.TotalDamageChanged += x => left = (x.Fight.BossHP - x.DamageDealt) / x.Fight.BossHP;
                run.Until(() => run.Shows("HALF OF ITS HEALTH IS GONE"), 60f);
                Assert.True(left < 0.5);
                Assert.DoesNotContain(Engine.Errors, x => x.Contains("Tutorial"));
            }
        }
        finally
        {
            // Restoring the culture in finally keeps the German format from leaking into later
            // tests, even when an assertion throws.
            CultureInfo.CurrentCulture = culture;
        }
    }

    [Fact]
    public void ATriggerWaitsForALevelUpThatCanBeBoughtAndAConditionWaitsForItsButton()
    {
        using (var run = GameRun.InBattle(tutorial: "LevelUp"))
        {
            run.Seconds(2f);
            // With under 40 gold and no "Tutorial/" objects visible, this checks that the level-up
            // hint waits until a level-up can be paid for.
            Assert.True(Root.Instance.Session.Player.Account.Resources.Gold < 40);
            Assert.DoesNotContain(Engine.Look(), x => x.Contains("Tutorial/"));
            Tap(run, "LEVEL-UPS ARE BOUGHT IN THE UNITS PANEL");
            Assert.True(Root.Instance.Session.Player.Account.Resources.Gold >= 40);

            run.Until(() => run.Shows("OPEN THE HIRE PANEL"));
            run.Seconds(1f);
            // A click on the stats button must leave the hire prompt on screen; only hireButton
            // moves the tutorial on.
            run.Click("statsButton");
            run.Seconds(1f);
            Assert.True(run.Shows("OPEN THE HIRE PANEL"));
            run.Click("hireButton");
            run.Until(() => run.Shows("HIRE MORE OF EACH HERO"));
        }
    }

    [Fact]
    public void QuittingResumesAtTheSavedStepAFinishedTutorialStaysFinishedAndTheResetStartsItAgain()
    {
        using (var run = GameRun.InBattle(tutorial: null))
        {
            Tap(run, "WELCOME, COMMANDER");
            run.Until(() => run.Shows("SWIPE ACROSS THE SLIDER"));
            Engine.Quit();

            // A new GameRun built from the first run's Data reloads what was saved, so the
            // tutorial resumes at the swipe step and does not show the welcome again.
            using (var again = new GameRun(data: run.Data).ToBattle())
            {
                again.Until(() => again.Shows("SWIPE ACROSS THE SLIDER"));
                Assert.False(again.Shows("WELCOME, COMMANDER"));
            }
        }

        using (var run = GameRun.InBattle(tutorial: "BossLost", player: x =>
        {
            // Fight 3 with 100 gold puts the player at the boss, where leaving the fight starts
            // the "BossLost" branch.
            x["Progress"]["Fight"] = 3;
            x["Account"]["Resources"]["Gold"] = 100;
        }))
        {
            run.Until(() => run.Shows("leaveFightButton [button]"));
            run.Click("leaveFightButton");
            Tap(run, "THE BOSS WAS TOO STRONG");
            run.Until(() => run.Shows("CHALLENGE THE BOSS"));
            run.Seconds(1f);
            run.Click("fightBossButton");
            run.Until(() => Step() == "Finished");
            Engine.Quit();

            using (var again = new GameRun(data: run.Data).ToBattle())
            {
                again.Seconds(5f);
                Assert.DoesNotContain(Engine.Look(), x => x.Contains("Tutorial/"));

                // After Reset the tutorial key is gone, so the next battle starts again from the
                // welcome text.
                Root.Instance.Reset();
                again.ToBattle();
                Assert.False(PlayerPrefs.HasKey("tutorial"));
                again.Until(() => again.Shows("WELCOME, COMMANDER"));
            }
        }
    }

    private static void Tap(GameRun run, string text)
    {
        // Waiting for the touchBlockLayer button as well as the text makes sure the overlay can
        // take the click before it is sent.
        run.Until(() => run.Shows(text) && run.Shows("touchBlockLayer [button]"));
        run.Click("touchBlockLayer");
    }

    private static void SwipeUntil(GameRun run, Func<bool> done)
    {
        // Swipe lengths run 80, 90, … 390, so at most 32 swipes are tried, each followed by 1.5
        // seconds; the test fails if none of them satisfies done.
        for (var dx = 80f; !done(); dx += 10f)
        {
            Assert.True(dx < 400f, "no swipe hit");
            Engine.Swipe(dx);
            run.Seconds(1.5f);
        }
    }

    private static string Step()
    {
        return PlayerPrefs.GetString("tutorial");
    }
}

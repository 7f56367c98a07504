/*
 * Each test drives the game into a battle through GameRun.InBattle, with the player save or world
 * data edited first. It then steps frames until a condition on the shown text, the player model or
 * a game event holds, and asserts on the outcome. The tests cover automatic fights and coin pay, a
 * boss lost to its timer, swipe strength, artifact evolution, knock-out and revive, and the last
 * fight. Console output is captured so that sound lines such as "[sound] UnitAttack_knight" can be
 * checked, and Dispose restores it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Idle;
using Idle.Battle;
using Idle.Data;
using Idle.User;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

public class BattleTests : IDisposable
{
    /// <summary>
    /// Swipe distance for each arrow segment index, used to aim a swipe at the segment holding the
    /// artifact reward; for example, segment 2 gives 185, which the swipe test shows stopping on
    /// segment 2.
    /// </summary>
    private static readonly int[] SwipeToSegment = { 80, 140, 185, 230, 400 };

    private readonly TextWriter console = Console.Out;
    private readonly StringWriter output = new StringWriter();

    /// <summary>
    /// xUnit builds a new instance for each test, so each test starts with an empty capture; the
    /// writer is process-wide, which is why Dispose must put the old one back.
    /// </summary>
    public BattleTests()
    {
        Console.SetOut(output);
    }

    private static Player Player
    {
        get { return Root.Instance.Session.Player; }
    }

    /// <summary>
    /// Searched anew on each read; null if the team has no unit with id "knight".
    /// </summary>
    private static UnitInstance Knight
    {
        get { return Player.Team.Units.Find(x => x.Id == "knight"); }
    }

    /// <summary>
    /// Passes once a kill counter is shown, both attack effects have been spawned and the fight
    /// number reaches 2, and the coins text matches the gold earned.
    /// </summary>
    [Fact]
    public void FightsRunByThemselvesKillingTheWaveAndPayingCoins()
    {
        using (var run = GameRun.InBattle())
        {
            // Only the prefix of the counter is matched, so any wave size passes.
            run.Until(() => run.Shows("killedText: 1/"));
            run.Until(() => GameObject.Find("groundAttackEffect(Clone)") != null && GameObject.Find("spearAttackEffect(Clone)") != null);
            run.Until(() => Player.Progress.Fight == 2);

            Assert.True(Player.Account.Resources.Gold > 0);
            Assert.Contains(Engine.Look(), x => x.EndsWith("coinsText: " + Player.Account.Resources.Gold));
            Assert.Contains("[sound] UnitAttack_knight", output.ToString());
            Assert.Empty(Engine.Errors);
        }
    }

    [Fact]
    public void ABossLostToTheTimerIsGroundOnTheFightBeforeUntilTheBossButtonLeavesIt()
    {
        // The boss of fight 7 gets 1e9 HP so that it cannot fall within the 5-second limit, and
        // the player starts on it with MaxFight also 7.
        using (var run = GameRun.InBattle(
            player => player["Progress"]["Fight"] = player["Progress"]["MaxFight"] = 7,
            world =>
            {
                world["Fights"][7]["BossHP"] = 1e9;
                world["Settings"]["BossFightTimeLimit"] = 5;
            }))
        {
            run.Until(() => run.Shows("bossFightTimerTimeLeft"));
            // Losing to the timer sends the player back one fight, from 7 to 6, in grinding mode.
            run.Until(() => Player.Progress.Grinding);
            Assert.Equal(6, Player.Progress.Fight);

            var fights = 0;
            // Subscribed only after grinding has begun, so the count covers the next grinding
            // fight, after which the saved player must still hold Grinding and fight 6.
            UnityEngine.Object.FindObjectOfType<BattleState>().Battle.Actions.FightFinished += args => fights++;
            run.Until(() => fights == 1);
            var saved = JObject.Parse(PlayerPrefs.GetString("player"))["Progress"];
            Assert.Equal((true, 6), ((bool)saved["Grinding"], (int)saved["Fight"]));

            // The boss button must leave grinding and return to fight 7, whose timer shows again.
            run.Until(() => run.Shows("fightBossButton"));
            run.Click("fightBossButton");
            Assert.False(Player.Progress.Grinding);
            Assert.Equal(7, Player.Progress.Fight);
            run.Until(() => run.Shows("bossFightTimerTimeLeft"));
        }
    }

    [Fact]
    public void ASwipeStopsFartherTheFasterItIs()
    {
        using (var run = GameRun.InBattle())
        {
            var segments = new List<int>();
            // Charged reports the segment index where each swipe stopped.
            UnityEngine.Object.FindObjectOfType<Arrow>().Charged += segments.Add;

            foreach (var dx in new[] { 50, 400, 185 })
            {
                // The count is taken before the swipe so that Until waits for this swipe's report
                // and not an earlier one; the second that follows passes before the next swipe.
                var count = segments.Count;
                Engine.Swipe(dx);
                run.Until(() => segments.Count > count);
                run.Seconds(1f);
            }

            // Distances 50, 400 and 185 stop on segments 0, 4 and 2.
            Assert.Equal(new[] { 0, 4, 2 }, segments);
        }
    }

    [Fact]
    public void ATappedUnitEvolvesFromItsArtifactHitsUntilTheEvolutionExpires()
    {
        // The archer (unit index 1) already holds an archer artifact at level 3, and the knight's
        // artifact is given a 2-second duration.
        using (var run = GameRun.InBattle(
            player => player["Team"]["Units"][1]["Artifact"] = new JObject { ["ArtifactId"] = "archer", ["Level"] = 3, ["EndTime"] = 4102444800000 },
            world => world["Artifacts"]["knight"]["Duration"] = 2))
        {
            // The knight's attack before evolution, the base for the 1.5 times check below.
            var attack = Root.Instance.Session.Helper.ComputeUnitAttack(Knight, FightType.Normal, true);
            // Both taps must hit a unit, but only the knight's selection sound may play.
            Assert.True(Engine.Tap("archer"));
            Assert.True(Engine.Tap("knight"));
            run.Seconds(0.2f);
            Assert.DoesNotContain("UnitSelected_archer", output.ToString());
            Assert.Contains("[sound] UnitSelected_knight", output.ToString());

            for (var hits = 0; hits < 3; hits++)
            {
                // Each of the three hits waits for an artifact segment, checks that the counter
                // shows the hits left (3, then 2, then 1), swipes onto it and waits until input is
                // handled.
                run.Until(() => ArtifactSegment() >= 0);
                Assert.Contains(Engine.Look(), x => x.EndsWith("Artifact/text: " + (3 - hits)));
                Engine.Swipe(SwipeToSegment[ArtifactSegment()]);
                run.Until(() => !Engine.InputPending);
                run.Seconds(1.5f);
            }

            Assert.Equal(1, Knight.Artifact.Level);
            // The world Duration of 2 seconds is stored as 2000 ms between start and end.
            Assert.Equal(2000, Knight.Artifact.EndTime - Knight.Artifact.StartTime);
            Assert.Equal(1.5f * attack, Root.Instance.Session.Helper.ComputeUnitAttack(Knight, FightType.Normal, true));
            run.Until(() => run.Shows("knight/Poi/ui/UnitUi(Clone)/evolutionUi/starsContainer/star0"));
            // The expiry is waited for with a 300-second bound instead of the default 30.
            run.Until(() => Knight.Artifact == null, 300f);
            Assert.Empty(Engine.Errors);
        }
    }

    [Fact]
    public void AUnitAtNoHPIsKnockedOutAndRevivesAfterTheDelay()
    {
        // A one-second revive delay, enemy damage of 1e6 and a boss with 1e9 HP knock a unit out
        // quickly, while the fight itself keeps going.
        using (var run = GameRun.InBattle(world: world =>
        {
            world["Settings"]["ReviveDelay"] = 1;
            world["Fights"][0]["EnemyDPS"] = 1e6;
            world["Fights"][0]["BossHP"] = 1e9;
        }))
        {
            var revived = new List<string>();
            // Records "id Revived" for each HP change, so the revive event can be found later.
            Root.Instance.Session.Events.UnitHPChanged += x => revived.Add(x.UnitInstance.Id + " " + x.Revived);
            run.Until(() => Player.Team.Units.Any(x => x.HP <= 0 && x.ReviveTime > 0));
            var knockedOut = Player.Team.Units.First(x => x.HP <= 0);
            // With a one-second delay, the revive time first seen lies between 500 and 1000 ms
            // ahead.
            Assert.InRange(knockedOut.ReviveTime - TimeUtils.UnixTimeNowMilliseconds(), 500, 1000);
            run.Until(() => run.Shows(knockedOut.Id + "/Poi/center/KnockOut(Clone)/visualContainer/timerText"));

            run.Until(() => Player.Team.Units.Find(x => x.Id == knockedOut.Id).ReviveTime == 0, 300f);
            var unit = Player.Team.Units.Find(x => x.Id == knockedOut.Id);
            // A revived unit comes back with its full computed HP.
            Assert.Equal(Root.Instance.Session.Helper.ComputeUnitTotalHp(unit), unit.HP);
            Assert.Contains(knockedOut.Id + " True", revived);
        }
    }

    [Fact]
    public void WinningTheLastFightShowsTheEndOnceAndTheFightRepeats()
    {
        // Fight 19 with an army of 100000 on each unit, so the last fight is won.
        using (var run = GameRun.InBattle(player =>
        {
            player["Progress"]["Fight"] = player["Progress"]["MaxFight"] = 19;

            foreach (var unit in player["Team"]["Units"])
            {
                unit["Army"] = 100000;
            }
        }))
        {
            run.Until(() => run.Shows("YOU HAVE BEATEN EVERY FIGHT"));
            var fights = 0;
            UnityEngine.Object.FindObjectOfType<BattleState>().Battle.Actions.FightFinished += args => fights++;
            // The end message is confirmed only after the fight has finished; two seconds later it
            // must not come back, and the fight stays 19.
            run.Until(() => fights > 0);
            run.Click("confirmButton");
            run.Seconds(2f);

            Assert.False(run.Shows("DialogWindow"));
            Assert.Equal(19, Player.Progress.Fight);
            Assert.Empty(Engine.Errors);
        }
    }

    public void Dispose()
    {
        Console.SetOut(console);
    }

    /// <summary>
    /// Segment index of the artifact reward: the sibling index of its parent under "Segments", or
    /// -1 when no reward named Artifact is present.
    /// </summary>
    private static int ArtifactSegment()
    {
        var artifact = GameObject.Find("Segments").GetComponentsInChildren<ArrowRewardItem>().FirstOrDefault(x => x.name == "Artifact");
        return artifact == null ? -1 : artifact.transform.parent.GetSiblingIndex();
    }
}

/*
 * Tests the game's local server through the session's action calls after booting to the menu on a
 * new data folder. The client's player, the server's player and the player saved in PlayerPrefs
 * are compared, where the server's player is read from the LocalServer's member named db through
 * Engine.Get. Refused asserts that a request changed neither the client nor the server. The checks
 * right after each call rely on its answer having been applied by the time the call returns. The
 * tests cover coins and resources, unit rules, fight progress and rewards, ReceiveRequest answers,
 * and saving on quit, pause and reset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brivabex;
using Idle;
using Idle.Server;
using Idle.Server.Local;
using Idle.User;
using Newtonsoft.Json;
using UnityEngine;
using Xunit;

public class ServerTests : IDisposable
{
    /// <summary>
    /// Built per test as a field, so each test boots its own game on its own temp folder.
    /// </summary>
    private readonly GameRun run = new GameRun();

    public ServerTests()
    {
        run.ToMenu();
    }

    public void Dispose()
    {
        run.Dispose();
    }

    private static Session Session
    {
        get { return Root.Instance.Session; }
    }

    private static ISessionActions Actions
    {
        get { return Session.Actions; }
    }

    private static Player Client
    {
        get { return Session.Player; }
    }

    private static LocalServer Server
    {
        get { return UnityEngine.Object.FindObjectOfType<LocalServer>(); }
    }

    /// <summary>
    /// Read anew on each access; edits to it change the server's state directly, without the client
    /// knowing.
    /// </summary>
    private static Player ServerPlayer
    {
        get { return Engine.Get<IDb>(Server, "db").GetEntity<Player>("player"); }
    }

    /// <summary>
    /// Deserialized from the "player" pref on each read, so it shows what was last saved.
    /// </summary>
    private static Player SavedPlayer
    {
        get { return Idle.Utils.DefaultJsonSerializer.FromJson<Player>(PlayerPrefs.GetString("player")); }
    }

    private static UnitInstance Unit(string id)
    {
        return Client.Team.Units.Find(x => x.Id == id);
    }

    private static void Ok(EmptyResponse response)
    {
    }

    /// <summary>
    /// Both players are serialized before and after; equal strings mean nothing changed. A request
    /// that throws must be wrapped in Assert.Throws, or the comparison after it is never reached.
    /// </summary>
    private static void Refused(Action request)
    {
        var before = JsonConvert.SerializeObject(Client) + JsonConvert.SerializeObject(ServerPlayer);
        request();
        Assert.Equal(before, JsonConvert.SerializeObject(Client) + JsonConvert.SerializeObject(ServerPlayer));
    }

    /// <summary>
    /// Gold must match on both the client and the server.
    /// </summary>
    private static void Gold(double expected)
    {
        Assert.Equal(expected, Client.Account.Resources.Gold);
        Assert.Equal(expected, ServerPlayer.Account.Resources.Gold);
    }

    [Fact]
    public void AFreshStartCreatesTheSavedPlayerFromTheWorldAndStartGameKeepsIt()
    {
        var world = Session.World;
        Assert.Equal(world.DefaultTeam.Select(x => x.Id), SavedPlayer.Team.Units.Select(x => x.Id));
        Assert.All(Client.Team.Units, x => Assert.Equal(Session.Helper.ComputeUnitTotalHp(x), x.HP));
        Assert.Equal(world.InitialResources.ToString(), Client.Account.Resources.ToString());
        // The saved player starts with the world's initial resources, fire 2 and air 2, on fight
        // 0.
        Assert.Equal("fire:2 air:2", SavedPlayer.Account.Resources.ToString());
        Assert.Equal(0, SavedPlayer.Progress.Fight);

        // StartGame after AddCoins must keep the 5 coins rather than start over.
        Actions.AddCoins(5, Ok);
        Actions.StartGame(Ok);
        Gold(5);
    }

    [Fact]
    public void CoinsAndResourcesAddUpAndAnUnknownResourceIsRefused()
    {
        Actions.AddCoins(12.5, Ok);
        Actions.AddResources("water", 3, Ok);

        Gold(12.5);
        Assert.Equal(3, Client.Account.Resources.Water);
        // An unknown resource name throws ArgumentException and changes nothing.
        Refused(() => Assert.Throws<ArgumentException>(() => Actions.AddResources("wood", 1, Ok)));
    }

    [Fact]
    public void LevelUpIsRefusedAtTheLastLevel()
    {
        Actions.AddCoins(1000, Ok);
        // Only the server's copy is set to level 5, and even with 1000 coins the level up is
        // refused.
        ServerPlayer.Team.Units[0].Level = 5;

        Refused(() => Actions.LevelUpUnit("knight", Ok));
    }

    [Fact]
    public void UnlockingTakesOnlyTheNextUnitOfTheChain()
    {
        Actions.AddCoins(300, Ok);
        // With 300 coins the archer is refused and the mage is taken; a second mage unlock is
        // refused.
        Refused(() => Actions.UnlockUnit("archer", Ok));
        Actions.UnlockUnit("mage", Ok);

        Refused(() => Actions.UnlockUnit("mage", Ok));
    }

    [Fact]
    public void AddingToTheTeamTakesOnlyAnUnlockedUnitNotYetInIt()
    {
        Refused(() => Actions.AddUnitToTeam("mage", x => { }));
        // Unlocking on the server alone is enough for the add to be accepted; the unit joins with
        // an army of 1 and the server team grows to 3.
        ServerPlayer.UnlockedUnits.Add("mage");
        Actions.AddUnitToTeam("mage", x => { });

        Assert.Equal(1, Unit("mage").Army);
        Assert.Equal(3, ServerPlayer.Team.Units.Count);
        Refused(() => Actions.AddUnitToTeam("mage", x => { }));
    }

    [Fact]
    public void AGeneralUpgradeNeedsItsRequiredUpgradeAndItsCoins()
    {
        var bought = new List<string>();
        Session.Events.GeneralUpgradeAdded += x => bought.Add(x.GeneralUpgradeId);
        Actions.AddCoins(60, Ok);

        // With 60 coins, gu_attack_2 and gu_hp_1 are refused; gu_attack_1 is bought for all 60,
        // leaving 0, and raises one event.
        Refused(() => Actions.BuyGeneralUpgrade("gu_attack_2", Ok));
        Refused(() => Actions.BuyGeneralUpgrade("gu_hp_1", Ok));
        Actions.BuyGeneralUpgrade("gu_attack_1", Ok);

        Assert.Equal(new[] { "gu_attack_1" }, Client.GeneralUpgrades);
        Assert.Equal(new[] { "gu_attack_1" }, ServerPlayer.GeneralUpgrades);
        Assert.Equal(new[] { "gu_attack_1" }, bought);
        Gold(0);
    }

    [Fact]
    public void AUnitUpgradeNeedsTheUpgradeBeforeItAndItsRequirements()
    {
        var bought = new List<string>();
        Session.Events.UnitUpgradeBought += x => bought.Add(x.UpgradeId);
        Actions.AddCoins(200, Ok);

        // With 200 coins, bossbane is refused before sword, and plunder is refused after it; the
        // sword costs 50, since 200 - 50 = 150.
        Refused(() => Actions.BuyUnitUpgrade("knight_bossbane", "knight", Ok));
        Actions.BuyUnitUpgrade("knight_sword", "knight", Ok);
        Refused(() => Actions.BuyUnitUpgrade("knight_plunder", "knight", Ok));

        Assert.Equal(new[] { "knight_sword" }, Unit("knight").Upgrades);
        Assert.Equal(new[] { "knight_sword" }, ServerPlayer.Team.Units[0].Upgrades);
        Assert.Equal(new[] { "knight_sword" }, bought);
        Gold(150);
    }

    [Fact]
    public void ATeamUpdateWithTwoNewUpgradesOfOneUnitTakesBoth()
    {
        var bought = new List<string>();
        Session.Events.UnitUpgradeBought += x => bought.Add(x.UpgradeId);
        // Two upgrades added on the server only reach the client through the answer to SetUnitHP,
        // with one event each, in order.
        ServerPlayer.Team.Units[0].Upgrades.AddRange(new[] { "knight_sword", "knight_bossbane" });

        Actions.SetUnitHP("knight", 5, Ok);

        Assert.Equal(new[] { "knight_sword", "knight_bossbane" }, Unit("knight").Upgrades);
        Assert.Equal(new[] { "knight_sword", "knight_bossbane" }, bought);
        Assert.Equal(5, Unit("knight").HP);
    }

    [Fact]
    public void StartedFightsAndTheCheatMoveTheFightAndProgressChangesNothing()
    {
        // FightStarted(2) raises MaxFight to 2, FightStarted(9) moves the fight to 9, and the
        // cheat moves it back to 5 while the server's MaxFight stays 9.
        Actions.FightStarted(2, Ok);
        Assert.Equal(2, Client.Progress.MaxFight);
        Actions.FightStarted(9, Ok);
        Assert.Equal(9, Client.Progress.Fight);
        Actions.SetFightCheat(5, Ok);

        Assert.Equal(5, Client.Progress.Fight);
        Assert.Equal(9, ServerPlayer.Progress.MaxFight);
        // FightProgressChanged is not on ISessionActions, hence the cast; a value of 100 is
        // refused.
        Refused(() => ((ServerSessionActions)Actions).FightProgressChanged(100, Ok));
    }

    [Fact]
    public void AWonFightMovesOnAndSavesAndABossPaysItsResourcesButNotItsGold()
    {
        var rewards = new List<string>();
        Session.Events.BossFightRewardAdded += x => rewards.Add(x.Reward.ToString());
        Actions.SetFightCheat(3, Ok);

        // Finishing fight 3 saves fight 4 and raises fire from 2 to 4; finishing fight 4 saves 5
        // as both Fight and MaxFight.
        Actions.FightFinished(3, x => { });
        Assert.Equal(4, SavedPlayer.Progress.Fight);
        Assert.Equal(4, Client.Account.Resources.Fire);
        Actions.FightFinished(4, x => { });

        Assert.Equal(5, Client.Progress.Fight);
        Assert.Equal(5, SavedPlayer.Progress.MaxFight);
        Assert.Equal(4, Client.Account.Resources.Air);
        // Just one boss reward arrives, fire 2 and air 2, and the gold stays 0.
        Assert.Equal(new[] { "fire:2 air:2" }, rewards);
        Gold(0);
    }

    [Fact]
    public void TheHPOfAnUnknownUnitIsRefused()
    {
        // The mage is not on the team, so setting its HP throws UnitNotFoundException and changes
        // nothing.
        Refused(() => Assert.Throws<UnitNotFoundException>(() => Actions.SetUnitHP("mage", 1, Ok)));
    }

    [Fact]
    public void AnswersEchoTheRequestNumberWithLiveBlocksAndAnUnknownRequestIsNotSupported()
    {
        ServerResponse response = null;
        // Called straight on the server with request number 7, bypassing the session.
        Server.ReceiveRequest(new AddCoinsRequest(1) { Number = 7 }, x => response = x);

        Assert.Equal(ResponseCode.Ok, response.Code);
        Assert.Equal(7, response.ActionReq.Number);
        // The answer's Account block is the server's own object, not a copy.
        Assert.Same(ServerPlayer.Account, response.Data["Account"]);
        // A request type the server has no handler for throws RequestNotSupported.
        Assert.Throws<RequestNotSupported>(() => Server.ReceiveRequest(new UnknownRequest(), x => { }));
    }

    [Fact]
    public void QuitSavesThePlayerAndTheSuspendTimeAndARestartLoadsThem()
    {
        Actions.AddCoins(200, Ok);
        Actions.UnlockUnit("mage", Ok);
        Actions.LevelUpUnit("knight", Ok);
        Actions.SetFightCheat(6, Ok);
        // Quit saves the player and the suspend time; after the unlock and the level up, 40 of the
        // 200 coins are left.
        Engine.Quit();

        Assert.Equal(40, SavedPlayer.Account.Resources.Gold);
        Assert.InRange(TimeUtils.UnixTimeNowMilliseconds() - long.Parse(PlayerPrefs.GetString("suspendTime")), 0, 5000);
        // The second run on the same folder must load the 40 coins, the mage on the team, knight
        // SubLevel 1 and fight 6.
        using (var again = new GameRun(data: run.Data))
        {
            again.Until(() => Engine.ActiveScene == "menu" && again.Shows("PlayButton"));
            Assert.Equal(40, Client.Account.Resources.Gold);
            Assert.Equal(new[] { "knight", "archer", "mage" }, Client.Team.Units.Select(x => x.Id));
            Assert.Equal(1, Unit("knight").SubLevel);
            Assert.Equal(6, Client.Progress.Fight);
            Assert.Empty(Engine.Errors);
        }
    }

    [Fact]
    public void ResetAfterAPauseStartsANewPlayerThoughPausedAgainWhileStarting()
    {
        Actions.AddCoins(200, Ok);
        Actions.UnlockUnit("mage", Ok);
        Actions.SetFightCheat(6, Ok);
        Root.Instance.Services.Resolve<IPrefs>().Save("tutorial", "step");
        // Pausing saves the player, fight 6, and a suspend time.
        Engine.Pause(true);
        Assert.Equal(6, SavedPlayer.Progress.Fight);
        Assert.True(PlayerPrefs.HasKey("suspendTime"));
        Engine.Pause(false);

        // Reset removes the player, the suspend time and the tutorial step from the prefs.
        Root.Instance.Reset();
        Assert.False(PlayerPrefs.HasKey("player") || PlayerPrefs.HasKey("suspendTime") || PlayerPrefs.HasKey("tutorial"));
        // Pausing again while the new player starts must not bring the old player back; the new
        // one must still get fight 0, 0 gold, fire 2 and the default two units.
        Engine.Pause(true);
        Engine.Pause(false);
        run.Until(() => PlayerPrefs.HasKey("player"));
        run.Seconds(4f);

        Assert.Equal(0, Client.Account.Resources.Gold);
        Assert.Equal(2, Client.Account.Resources.Fire);
        Assert.Equal(new[] { "knight", "archer" }, Client.Team.Units.Select(x => x.Id));
        Assert.Equal(0, SavedPlayer.Progress.Fight);
        Assert.True(run.Shows("PlayButton"));
        Assert.Empty(Engine.Errors);
    }

    /// <summary>
    /// An ActionRequest type with no handler on the server.
    /// </summary>
    private class UnknownRequest : ActionRequest
    {
    }
}

/*
 * Tests the hire and unit-management panels, first through the UI and then through Session.Actions
 * directly. The checks cover gold, air, army size, HP, levels, upgrades and unlocks. Battle starts
 * a fight with the given gold and air and zero fire. Open clicks a button and waits for that
 * panel's close button. Press asserts that a click was accepted. Count counts visible lines under
 * cloned list items. Several tests then repeat an action directly to check that the game refuses
 * what the panel refused.
 */
using System.Linq;
using Idle;
using Idle.Ui;
using Idle.User;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class UnitPanelTests
{
    private static Player Player
    {
        get { return Root.Instance.Session.Player; }
    }

    private static Helper Helper
    {
        get { return Root.Instance.Session.Helper; }
    }

    private static double Gold
    {
        get { return Player.Account.Resources.Gold; }
    }

    private static UnitInstance Unit(string id)
    {
        return Player.Team.Units.Find(x => x.Id == id);
    }

    private static GameRun Battle(double gold, double air = 0)
    {
        return GameRun.InBattle(player =>
        {
            player["Account"]["Resources"]["Gold"] = gold;
            player["Account"]["Resources"]["Air"] = air;
            player["Account"]["Resources"]["Fire"] = 0;
        });
    }

    private static void Open(GameRun run, string button, string panel)
    {
        run.Click(button);
        run.Until(() => run.Shows(panel + "/closeButton [button]"));
    }

    private static void Press(string name)
    {
        Assert.Equal(ClickResult.Clicked, Engine.Click(name));
    }

    private static int Count(string item, string text)
    {
        // Matches lines under a cloned item that end in "/" plus the text; Count("HireItem",
        // "armyCountText: 1") counts hire rows that show an army of 1.
        return Engine.Look().Count(x => x.Contains(item + "(Clone)") && x.EndsWith("/" + text));
    }

    [Fact]
    public void TheHirePanelHiresWhatTheResourcesCoverRefusesTheRestAndClosesAndOpensAgain()
    {
        using (var run = Battle(gold: 0, air: 4))
        {
            // The "!" badge on the hire button shows while the 4 air can pay for a hire.
            Assert.True(run.Shows("hireButton/notification/notificationContainer: !"));
            Open(run, "hireButton", "hireManagement");
            Assert.Equal(2, Count("HireItem", "armyCountText: 1"));
            Assert.True(run.Shows("hireManagement/resources/air/value: 4"));

            var hp = Unit("archer").HP;
            var total = Helper.ComputeUnitTotalHp(Unit("archer"));
            // The press lands on the archer row and uses up all 4 air. Army goes from 1 to 2, and
            // HP grows by one full unit's total HP, as read before the hire.
            Press("hireButton");
            Assert.Equal(2, Unit("archer").Army);
            Assert.Equal(hp + total, Unit("archer").HP);
            Assert.Equal(0, Player.Account.Resources.Air);
            Assert.True(Count("HireItem", "armyCountText: 2") > 0);
            Assert.True(run.Shows("hireManagement/resources/air/value: 0"));
            run.Until(() => run.Shows("archer/Poi/ui/UnitUi(Clone)/unitsCountContainer/unitsCountText: 2x"));
            // Once the resources are spent, the badge is gone entirely, not just emptied.
            Assert.False(run.Shows("hireButton/notification/notificationContainer"));

            // With 0 air the hire button is no longer interactable.
            Assert.Equal(ClickResult.NotInteractable, Engine.Click("hireButton"));
            // Hiring a knight directly with no air leaves its army at 1, so the refusal holds
            // outside the UI too.
            Root.Instance.Session.Actions.HireUnits("knight", 1, response => { });
            Assert.Equal(1, Unit("knight").Army);

            run.Click("closeButton");
            run.Until(() => !run.Shows("hireManagement"));
            // Reopening after the close must work without logging errors.
            Open(run, "hireButton", "hireManagement");
            Assert.Empty(Engine.Errors);
        }
    }

    [Fact]
    public void LevelUpRaisesTheSubLevelThenTheLevelOneStepOrABatchAtATimeForItsGold()
    {
        using (var run = Battle(gold: 1000))
        {
            Assert.True(run.Shows("unitsButton/notification/notificationContainer: !"));
            Open(run, "unitsButton", "unitManagement");
            Assert.Equal(2, Count("UnitItem", "levelUpButton [button]"));

            // Each press costs 12.5 gold. SubLevel runs 1, 2, 3, then wraps to 0 as the level
            // rises to 2, which is checked after the loop. HP grows by the change in total HP,
            // compared to 6 decimal places.
            for (var step = 1; step <= 4; step++)
            {
                var gold = Gold;
                var hp = Unit("archer").HP;
                var total = Helper.ComputeUnitTotalHp(Unit("archer"));
                Press("levelUpButton");
                Assert.Equal(gold - 12.5, Gold);
                Assert.Equal(step % 4, Unit("archer").SubLevel);
                Assert.Equal(hp + Helper.ComputeUnitTotalHp(Unit("archer")) - total, Unit("archer").HP, 6);
            }

            run.Seconds(0.5f);
            Assert.All(Object.FindObjectsOfType<LevelBarSegment>(), x => Assert.Equal(Color.white, x.GetComponent<Image>().color));

            Assert.Equal(2, Unit("archer").Level);
            Assert.True(Count("UnitItem", "levelText: 2") > 0);

            // After the four presses, 1000 - 50 = 950 gold remains. The batch10 selection quotes
            // 560 and moves the archer from level 2/0 to 4/1. That leaves 390 gold, and with it
            // the button is not interactable.
            Press("batch10");
            Assert.True(run.Shows("batch10/Selected: *"));
            Assert.True(run.Shows("levelUpCostText: 560"));
            var before = Gold;
            Press("levelUpButton");
            Assert.Equal((4, 1), (Unit("archer").Level, Unit("archer").SubLevel));
            Assert.Equal(before - 560, Gold);
            Assert.Equal(ClickResult.NotInteractable, Engine.Click("levelUpButton"));
            Assert.Empty(Engine.Errors);
        }
    }

    [Fact]
    public void UnitAndGeneralUpgradesAreBoughtOnceThenDropFromTheList()
    {
        using (var run = Battle(gold: 1000))
        {
            Open(run, "unitsButton", "unitManagement");
            Assert.True(Count("UnitItem", "notification/notificationContainer: !") > 0);
            // Both a unit upgrade and a general upgrade are offered at the same time.
            Assert.True(run.Shows("upgradeName: LONGBOW"));
            Assert.True(run.Shows("upgradeName: LUCKY SLIDER"));

            var gold = Gold;
            // buyUpgradeButton buys the archer's bow for 60 gold, and its row is replaced by the
            // next upgrade, VOLLEY.
            Press("buyUpgradeButton");
            Assert.Equal(new[] { "archer_bow" }, Unit("archer").Upgrades);
            Assert.Equal(gold - 60, Gold);
            Assert.False(run.Shows("upgradeName: LONGBOW"));
            Assert.True(run.Shows("upgradeName: VOLLEY"));

            gold = Gold;
            // buyButton buys the first general upgrade for 100 gold, and it drops from the list.
            Press("buyButton");
            Assert.Equal(new[] { "gu_sliding_1" }, Player.GeneralUpgrades);
            Assert.Equal(gold - 100, Gold);
            Assert.False(run.Shows("upgradeName: LUCKY SLIDER"));

            gold = Gold;
            // Buying both again directly leaves one of each and the gold unchanged, so duplicates
            // are refused.
            Root.Instance.Session.Actions.BuyUnitUpgrade("archer_bow", "archer", response => { });
            Root.Instance.Session.Actions.BuyGeneralUpgrade("gu_sliding_1", response => { });
            Assert.Single(Unit("archer").Upgrades);
            Assert.Single(Player.GeneralUpgrades);
            Assert.Equal(gold, Gold);
            Assert.Empty(Engine.Errors);
        }
    }

    [Fact]
    public void TheNextUnitIsUnlockedForItsCoinsAndJoinsTheFight()
    {
        using (var run = Battle(gold: 1000))
        {
            var mageAttacks = 0;
            // Counting mage attacks from the battle's event shows that the unlocked unit actually
            // fights, not just that it appears.
            Object.FindObjectOfType<BattleState>().Battle.Actions.PlayerUnitAttackStarted += unit => mageAttacks += unit.Id == "mage" ? 1 : 0;
            Open(run, "unitsButton", "unitManagement");
            Assert.True(run.Shows("unlockNameText: MAGE"));
            Assert.True(run.Shows("unlockCostText: 150"));

            var gold = Gold;
            // The unlock costs 150 gold and appends the mage as the third unit, with HP equal to
            // its full total.
            Press("unlockButton");
            Assert.Equal(gold - 150, Gold);
            Assert.Equal(new[] { "knight", "archer", "mage" }, Player.Team.Units.Select(x => x.Id));
            Assert.Equal(Helper.ComputeUnitTotalHp(Unit("mage")), Unit("mage").HP);
            Assert.True(Count("UnitItem", "unitNameText: MAGE") > 0);
            Assert.False(run.Shows("unlockItem"));

            run.Until(() => run.Shows("Slot2/mage/Poi/ui/UnitUi(Clone)/unitsCountContainer/unitsCountText: 1x"));
            run.Until(() => mageAttacks > 0);
            Engine.Pause(true);
            // The game is paused first; then the saved "player" JSON must list the mage under
            // UnlockedUnits.
            Assert.Contains("mage", JObject.Parse(PlayerPrefs.GetString("player"))["UnlockedUnits"].Values<string>());
            Assert.Empty(Engine.Errors);
        }
    }

    [Fact]
    public void WithTooLittleGoldNoBadgeShowsEveryButtonStaysDisabledAndTheServerRefuses()
    {
        using (var run = Battle(gold: 0))
        {
            Open(run, "unitsButton", "unitManagement");
            // With 0 gold no notification badge is shown anywhere in the panel.
            Assert.False(run.Shows("notificationContainer"));
            foreach (var button in new[] { "levelUpButton", "buyUpgradeButton", "buyButton", "unlockButton" })
            {
                // Each button must appear only in its disabled form, never as a plain enabled
                // button.
                Assert.True(run.Shows(button + " [button, disabled]"));
                Assert.False(run.Shows(button + " [button]"));
            }

            var gold = Gold;
            var actions = Root.Instance.Session.Actions;
            // With 0 gold these direct calls change nothing: level stays 1/0, no upgrades, two
            // units, same gold.
            actions.LevelUpUnit("archer", response => { });
            actions.BuyUnitUpgrade("archer_bow", "archer", response => { });
            actions.BuyGeneralUpgrade("gu_attack_1", response => { });
            actions.UnlockUnit("mage", response => { });
            Assert.Equal((1, 0), (Unit("archer").Level, Unit("archer").SubLevel));
            Assert.Empty(Unit("archer").Upgrades);
            Assert.Empty(Player.GeneralUpgrades);
            Assert.Equal(2, Player.Team.Units.Count);
            Assert.Equal(gold, Gold);
        }
    }
}

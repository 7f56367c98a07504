/*
 * Drives the in-battle HUD. It forwards button events from the GameUiView to battle actions and to
 * the unit and hire panels, and it pushes account gold, team DPS, boss HP, boss timer and kill
 * counts into the view. Init must run with the battle before any leave or boss-fight click,
 * because those handlers and RegisterForEvents use the stored battle. The active flag gates boss
 * HP updates: DoPostInitForNewFight switches it on and HandleFightLostOrCanceled switches it off.
 * The coins field mirrors the displayed gold so AddCoins can animate from the previous value.
 */
using Brivabex;
using Brivabex.Sl;
using Idle.Battle;
using Idle.User;
using Idle.Vis;
using UnityEngine;
using Idle.Ui;
namespace Idle.Gesture
{
    public class GameUiController : MonoGod
    {
        [SerializeField] GameUiView view;
        [SerializeField] Idle.Ui.UnitManagementController unitManagement;
        [SerializeField] Idle.Ui.HireManagementController hireManagement;
        [SerializeField] Idle.Ui.WaveProgression waveProgression;
        [SerializeField] Idle.Ui.BattleLoading loading;

        /// <summary>
        /// Set only in Init; the leave and boss-fight handlers and event registration and
        /// unregistration all go through it.
        /// </summary>
        IBattle battle;
        double coins;

        /// <summary>
        /// True after AwakeMe and between DoPostInitForNewFight and a lost or cancelled fight;
        /// while false, HandleBossHPChange drops damage updates.
        /// </summary>
        bool active = false;
        /// <summary>
        /// Assigned in AwakeMe, so it refers to the most recently awakened controller.
        /// </summary>
        public static GameUiController Instance { get; private set; }

        public HireManagementController HireManagement
        {
            get
            {
                return hireManagement;
            }
        }

        /// <summary>
        /// visualEvents is not used here. Event registration happens first, and both management
        /// panels are enabled only once a battle has been supplied.
        /// </summary>
        public void Init(IBattle battle, Events visualEvents)
        {
            this.battle = battle;
            RegisterForEvents();
            StartTimedUpdate(0.3f);
            unitManagement.gameObject.SetActive(true);
            hireManagement.gameObject.SetActive(true);
        }
        
        /// <summary>
        /// The view's events are subscribed once here, but the leave and boss-fight handlers
        /// dereference the battle, so Init must have run before those buttons are clicked.
        /// </summary>
        protected override void AwakeMe()
        {
            active = true;
            Instance = this;
            base.AwakeMe();
            view.OptionsButtonClicked += HandleOptionsButton;
            view.UnitsButtonClicked += HandleOpenUnitManagement;
            view.LeaveFightClicked += HandleLeaveFightButton;
            view.StartBossFightClicked += HandleStartBossFightButton;
            view.HireButtonClicked += HandleOpenHireUnits;
            view.StatsButtonClicked += HandleStatsButton;
        }

        void HandleOptionsButton()
        {
            OptionsWindowController.Show();
        }


        /// <summary>
        /// Opens units only when the hire panel is fully Closed (not Open, Openning or Closing), so
        /// one panel cannot open while the other is shown or animating.
        /// </summary>
        void HandleOpenUnitManagement()
        {
            if (hireManagement.state == HireManagementController.State.Closed)
            {
                unitManagement.Open();
            }
        }


        void HandleOpenHireUnits()
        {
            if (unitManagement.state == UnitManagementController.State.Closed)
            {
                hireManagement.Open();
            }
        }

        void HandleLeaveFightButton()
        {
            battle.LeaveBattle();
        }


        /// <summary>
        /// The view's start-boss-fight event is mapped to LeaveGrindingFight on the battle.
        /// </summary>
        void HandleStartBossFightButton()
        {
            battle.LeaveGrindingFight();
        }


        void HandleStatsButton()
        {
        }

        /// <summary>
        /// Keeps the coins field in step with the account, so a later AddCoins animates from the
        /// real total.
        /// </summary>
        public void HandleAccountChanged(SessionEvents.AccountChangedArgs args)
        {
            coins = args.Account.Resources.Gold;
            view.SetCoins(args.Account.Resources.Gold);
        }

        public void HandleTeamDpsRecomputed(BattleEvents.TeamDpsRecomputedArgs args)
        {
            view.SetTotalDps(args.Dps);
        }

        /// <summary>
        /// Overwrites the mirrored total and the text at once, without animation.
        /// </summary>
        public void SetCoins(long count)
        {

            coins = count;
            view.SetCoins(coins);
        }

        /// <summary>
        /// The animation bounds are taken before the field changes; for example, coins 100 and
        /// count 25 animate 100 to 125, and then coins becomes 125.
        /// </summary>
        public void AddCoins(double count)
        {
            view.AddCoins(coins, coins + count);
            coins += count;
        }

        public void SetKilled(int current, int total)
        {
            view.SetKilled(current, total);
        }

        public void SetLoadingScreenVisible(bool visible)
        {
            loading.SetActive(visible);
        }

        void RegisterForEvents()
        {
            Root.Instance.Session.Events.AccountChanged += HandleAccountChanged;
            battle.Actions.TeamDpsRecomputed += HandleTeamDpsRecomputed;
        }

        void UnregisterFromEvents()
        {
            Root.Instance.Session.Events.AccountChanged -= HandleAccountChanged;
            battle.Actions.TotalDamageChanged -= HandleBossHPChange;
            battle.Actions.TeamDpsRecomputed -= HandleTeamDpsRecomputed;
        }

        /// <summary>
        /// Remaining HP is BossHP minus DamageDealt; for example, 1000 and 250 show 750 of 1000.
        /// Updates are ignored while active is false, so damage arriving after a lost fight does
        /// not move the bar.
        /// </summary>
        public void HandleBossHPChange(BattleEvents.TotalDealtDamageArgs args)
        {
            if (!active)
            {
                return;
            }
            view.SetBossHP(args.Fight.BossHP - args.DamageDealt, args.Fight.BossHP);
        }

        public void HandleBossTimerChanged(BattleEvents.BossTimerChangedArgs args)
        {
            view.SetBossTimer(args.ActualTime, args.TotalTime);
        }

        bool bossFightLostOrCancelled = false;

        /// <summary>
        /// After a lost or cancelled fight, the boss button keeps its current visibility; otherwise
        /// it shows only for a Normal fight while grinding. The flag is then cleared so it affects
        /// just this one fight.
        /// </summary>
        public void DoPreInitForNewFight(BattleEvents.FightStartedArgs args)
        {
            if (!bossFightLostOrCancelled)
            {
                view.SetStartBossFightButtonActive(args.Fight.FightType == Data.FightType.Normal && args.Grinding);
            }

            view.SetLeaveFightButtonActive(false);
            bossFightLostOrCancelled = false;
        }

        /// <summary>
        /// Re-enables boss HP updates and shows the HP bar, then lays out the HUD by fight type.
        /// Normal shows the kill counter and, when grinding, the boss-fight button; any other type
        /// shows HP, timer, the leave button and the enemy name.
        /// </summary>
        public void DoPostInitForNewFight(BattleEvents.FightStartedArgs args)
        {
            ActivateUpdating();
            ShowHpBar();
            
            waveProgression.HandleFightStarted(args.FightIndex);
            view.SetCoins(Root.Instance.Session.Player.Account.Resources.Gold);
            view.SetBossHP(args.BossHp, args.Fight.BossHP);
            view.SetKilled(0, args.Fight.DummyCount);
            if (args.Fight.FightType == Data.FightType.Normal)
            {
                view.SetBossFightTimerBarActive(false);
                view.SetKilledContainerActive(true);
                view.SetHpContainerActive(false);
                view.SetLeaveFightButtonActive(false);
                view.SetStartBossFightButtonActive(args.Grinding == true);
                view.SetEnemyName(string.Empty);
            }
            else
            {
                view.SetBossFightTimerBarActive(true);
                view.SetKilledContainerActive(false);
                view.SetHpContainerActive(true);
                view.SetLeaveFightButtonActive(true);
                view.SetStartBossFightButtonActive(false);
                view.SetEnemyName(TextUtils.InsertElementIconToText("{0}" + args.EnemyDefinition.Name, args.EnemyDefinition.Element.ToString(), 3));
            }
        }

        public void ShowHpBar()
        {
            view.ShowMainHpBar();
        }

        /// <summary>
        /// The leave button is always hidden; the start-boss-fight container is hidden too unless
        /// keepBossFightButton is true.
        /// </summary>
        public void HideHpBar(bool keepBossFightButton)
        {
            view.HideMainHpBar();
            view.SetLeaveFightButtonActive(false);
            if (!keepBossFightButton)
            {
                view.SetStartBossFightButtonActive(false);
            }
        }

        public void ActivateUpdating()
        {
            active = true;
        }

        public void DeactivateUpdating()
        {
            active = false;
        }


        public void HandleDummyKilled(int actualCount, int totalCount)
        {
            view.PlayKilledDummyBump();
            view.SetKilled(actualCount, totalCount);
        }

        public void HandleFightStarted(BattleEvents.FightStartedArgs args)
        {
            waveProgression.HandleFightStarted(args.FightIndex);
        }

        /// <summary>
        /// Sets the flag that the next DoPreInitForNewFight reads, stops HP updates, then hides the
        /// HP bar and both fight buttons. fightIndex is not used.
        /// </summary>
        public void HandleFightLostOrCanceled(int fightIndex)
        {
            bossFightLostOrCancelled = true;
            DeactivateUpdating();
            HideHpBar(false);
        }


        void HandleCoinsAdded(Events.CoinsAddedArgs args)
        {
            AddCoins(args.Amount);
        }

        /// <summary>
        /// Detaches from session and battle events so they stop calling into a destroyed
        /// controller.
        /// </summary>
        protected override void DestroyMe()
        {
            UnregisterFromEvents();
        }
    }
}

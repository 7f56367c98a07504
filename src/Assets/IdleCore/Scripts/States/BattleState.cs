/*
 * Runs the battle scene as an app state. Enter starts a coroutine that loads the "battle" scene,
 * waits a frame, and shows the loading screen. It then builds a new battle and context from the
 * session and wires battle events to analytics and to session actions that record coins,
 * resources, unit HP, knockouts, evolutions and fight progress. Visuals, UI and tutorial are
 * initialised before Battle.Init, and the loading screen is hidden last. From then on UpdateLoop
 * advances the battle every frame. Exit and ExitToMenu detach the handlers added to the session
 * events and to Root's pause event.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Brivabex;
using Brivabex.Idle;
using Idle.Battle;
using Idle.Data;
using Idle.Gesture;
using Idle.Services;
using Idle.Tutorial;
using Idle.User;
using Idle.Vis;
using UnityEngine;

namespace Idle
{
    public class BattleState : MonoGod, IAppState
    {
        /// <summary>
        /// Null until LoadCoroutine has run past the scene load; it shares the same Battle instance
        /// as the Battle property.
        /// </summary>
        public BattleContext Context { get; private set; }

        /// <summary>
        /// Null before loading finishes and again after Exit; UpdateLoop relies on this to skip
        /// updates.
        /// </summary>
        public IBattle Battle { get; set; }

        private GameUiController gameUi;
        private BattleVisual battleVisual;

        public void Enter()
        {
            StartCoroutine(LoadCoroutine());
        }

        private IEnumerator LoadCoroutine()
        {
            var session = Root.Instance.Session;

            CmRoot.LoadScene("battle");

            // Gives the requested scene load a frame before FindObjectOfType looks for its objects
            // below.
            yield return 0;

            gameUi = FindObjectOfType<GameUiController>();
            gameUi.SetLoadingScreenVisible(true);

            // A second frame lets the loading screen be shown before the heavy setup that follows.
            yield return 0;

            Battle = new Idle.Battle.Battle();
            Context = new BattleContext()
            {
                World = Root.Instance.Session.World,
                Player = Root.Instance.Session.Player,
                Battle = Battle
            };
            IIdleAnalytics analytics = Root.Instance.Services.Resolve<IIdleAnalytics>();
            // These analytics subscriptions sit on the new Battle's own actions; only the
            // session-event subscriptions below are removed in UnregisterHandlers.
            Battle.Actions.FightStarted += analytics.HandleFightStarted;
            Battle.Actions.FightFinished += analytics.HandleFightFinished;
            Battle.Actions.FightLost += analytics.HandleFightLost;
            Battle.Actions.ArrowResourceCollected += analytics.HandleResourceCollected;
            Battle.Actions.ArrowRewardCollected += analytics.HandleGoldCollected;
            Battle.Actions.ArtifactCollected += analytics.HandleArtifactCollected;
            Battle.Actions.ManualAttackUsed += analytics.HandleManualAttack;
            Battle.Actions.ArrowMiss += analytics.HandleArrowMiss;

            Root.Instance.Session.Events.UnitLeveledUp += analytics.HandleUnitLevelUp;
            Root.Instance.Session.Events.UnitUpgradeBought += analytics.HandleUnitUpgradeBought;
            Root.Instance.Session.Events.GeneralUpgradeAdded += analytics.HandleGeneralUpgradeBought;
            Root.Instance.Session.Events.UnitsHired += analytics.HandleUnitHired;

            // Must stay paired with the removal in UnregisterHandlers, since Root outlives this
            // battle and would otherwise keep calling HandleApplicationPause.
            Root.Instance.ApplicationPause += HandleApplicationPause;

            // Battle events are forwarded to session actions; every response callback is empty, so
            // server results are not looked at here.
            Battle.Actions.FightStarted += args =>
            {
                Root.Instance.Session.Actions.FightStarted(args.FightIndex, resp => { });
            };
            Battle.Actions.FightFinished += args =>
            {
                Root.Instance.Session.Actions.FightFinished(args.FightIndex, resp => { });
            };
            Root.Instance.Services.Resolve<ISurvey>().RegisterForFightFinished(Battle.Actions);

            Battle.Actions.FightLost += fight => { Root.Instance.Session.Actions.FightLost(fight, resp => { }); };

            Battle.Actions.GrindingFightLeft +=
                fight => { Root.Instance.Session.Actions.CancelGrindingFight(resp => { }); };

            Battle.Actions.TimelineCoinsAdded +=
                arg => { Root.Instance.Session.Actions.AddCoins(arg.Count, resp => { }); };

            // The stored HP is computed here rather than taken from the battle. For example, a
            // unit at 100 HP hit for 30 is saved with 70; no clamping happens at this point.
            Battle.Actions.EnemyUnitAttackDealt += arg =>
            {
                Root.Instance.Session.Actions.SetUnitHP(
                    arg.TargetUnit.Id,
                    arg.TargetUnit.UnitInstance.HP - arg.Damage,
                    resp => { }
                );
            };
            Battle.Actions.PlayerUnitKnockedOut += arg =>
            {
                Root.Instance.Session.Actions.KnockOutUnit(arg.Id, resp => { });
            };
            Battle.Actions.PlayerUnitRevived += arg => { Root.Instance.Session.Actions.ReviveUnit(arg.Id, resp => { }); };

            Battle.Actions.ArrowRewardCollected += arg =>
            {
                Root.Instance.Session.Actions.AddCoins(arg.Coins, resp => { });
            };
            Battle.Actions.ArrowResourceCollected += arg =>
            {
                Root.Instance.Session.Actions.AddResources(arg.Type, arg.Count, resp => { });
            };

            Battle.Actions.UnitEvolved += args =>
            {
                Root.Instance.Session.Actions.EvolveUnit(args.UnitId, args.Level, resp => { });
            };

            Battle.Actions.UnitEvolExpired += args =>
            {
                Root.Instance.Session.Actions.ExpireUnitEvolution(args.UnitId, resp => { });
            };
            Battle.Actions.BattleFinished += HandleAllFightsFinished;

            // The order matters: gameUi.Init takes battleVisual.Actions, so the visual must be
            // initialised first. Battle.Init runs only after visuals, UI and tutorial are set up.
            battleVisual = FindObjectOfType<BattleVisual>();
            battleVisual.Init(Battle,Root.Instance.Session.Actions, Root.Instance.Session.Events, session.Player.Team.Units);
            gameUi.Init(Battle, battleVisual.Actions);
            FindObjectOfType<TutorialManager>().Init(Root.Instance.Services.Resolve<IPrefs>(),
                Root.Instance.Services.Resolve<Brivabex.Sl.IResource>(), Root.Instance.Session.World.Tutorial);

            Battle.Init(Context);

            gameUi.SetLoadingScreenVisible(false);
        }

        /// <summary>
        /// Shows the end-game dialog at most once per prefs store. The key is saved before the
        /// dialog opens, so closing it without confirming still prevents it from showing again.
        /// </summary>
        private void HandleAllFightsFinished()
        {
            if (!Root.Instance.Services.Resolve<IPrefs>().HasKey("gamefinishedwindowshown"))
            {
                Root.Instance.Services.Resolve<IPrefs>().Save("gamefinishedwindowshown", true);
                Ui.DialogWindowController.Show(
                    Root.Instance.Services.Resolve<Brivabex.Sl.IText>().GetText("STR_END_GAME"),
                    Ui.DialogSettings.DefaultConfirmation(),
                    () => { Root.Instance.Services.Resolve<IPrefs>().Save("gamefinishedwindowshown", true); });
            }
        }

        /// <summary>
        /// Detaches the handlers before Battle.Quit and the switch to Menu, so none of them fire
        /// into a state that is leaving.
        /// </summary>
        private void ExitToMenu()
        {
            UnregisterHandlers();
            Battle.Quit();
            Root.Instance.States.Trigger(StateConst.Menu);
        }

        /// <summary>
        /// Clearing Battle stops UpdateLoop from updating it; a full GC collection is then forced.
        /// </summary>
        public void Exit()
        {
            UnregisterHandlers();
            Battle = null;
            System.GC.Collect();
        }

        public void UpdateLoop()
        {
            if (Battle != null)
            {
                var dt = Time.deltaTime;
                Battle.Update(dt);
            }
        }

        void UnregisterHandlers()
        {
            var analytics = Root.Instance.Services.Resolve<IIdleAnalytics>();
            Root.Instance.Session.Events.UnitLeveledUp -= analytics.HandleUnitLevelUp;
            Root.Instance.Session.Events.UnitUpgradeBought -= analytics.HandleUnitUpgradeBought;
            Root.Instance.Session.Events.GeneralUpgradeAdded -= analytics.HandleGeneralUpgradeBought;
            Root.Instance.Session.Events.UnitsHired -= analytics.HandleUnitHired;
            Root.Instance.ApplicationPause -= HandleApplicationPause;
        }
        /// <summary>
        /// Acts only on resume (pause false). If the idler reports that fights were skipped while
        /// the app was away, the session events are cleared and the Game state is entered again. A
        /// null response or zero jumped fights leaves the current battle running.
        /// </summary>
        void HandleApplicationPause(bool pause)
        {
            if (!pause)
            {
                Root.Instance.Session.Idler.ReturnFromIdle((resp) =>
                {
                    if (resp != null && resp.Reward.FightsJumped != 0)
                    {
                        Root.Instance.Session.Events.Clear();
                        Root.Instance.States.Trigger(StateConst.Game);
                    }
                });
            }
        }
    }
}

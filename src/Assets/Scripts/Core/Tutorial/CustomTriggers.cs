/*
 * Tutorial triggers that subscribe to battle, session or tutorial events when activated, and fire
 * once their condition holds. Each subclass attaches a handler in Register and detaches the same
 * handler in Unregister. The base HandleTrigger unregisters before it invokes the callback, so
 * each activation fires at most once. Handler arguments are mostly ignored; only the fight index
 * and the lost-fight number are checked.
 */
using static Idle.Battle.BattleEvents;
using Idle.User;
using System.Collections.Generic;
using UnityEngine;

namespace Idle.Tutorial
{
    /// <summary>
    /// Fires on the first BattleStarted action of the BattleState found through Tools.
    /// </summary>
    public class BattleStarted : Trigger
    {
        public BattleStarted()
        {
        }

        protected override void Register()
        {
            this.Tools.FindRequiredComponent<BattleState>().Battle.Actions.BattleStarted += this.HandleBattleStarted;
        }

        protected override void Unregister()
        {
            this.Tools.FindRequiredComponent<BattleState>().Battle.Actions.BattleStarted -= this.HandleBattleStarted;
        }

        private void HandleBattleStarted(BattleStartedArgs args)
        {
            this.HandleTrigger();
        }
    }

    public class ExistsUnitToLevelUp : Trigger
    {
        public ExistsUnitToLevelUp()
        {
        }

        protected override void Register()
        {
            Root.Instance.Session.Events.AccountChanged += this.HandleAccountChanged;
        }

        protected override void Unregister()
        {
            Root.Instance.Session.Events.AccountChanged -= this.HandleAccountChanged;
        }

        /// <summary>
        /// The check runs only when the account changes, not at registration, so a unit that can
        /// already level up has no effect until the next AccountChanged event.
        /// </summary>
        private void HandleAccountChanged(SessionEvents.AccountChangedArgs args)
        {
            System.Collections.Generic.List<UnitInstance> unitInstances = Root.Instance.Session.Helper.GetUnitsWhichCanBeLeveledUp(true);

            if (unitInstances.Count > 0)
            {
                this.HandleTrigger();
            }
        }
    }

    /// <summary>
    /// Fires only when the started fight's index equals the configured one; with fightIndex 3,
    /// fight 2 is ignored and fight 3 fires.
    /// </summary>
    public class FightStarted : Trigger
    {
        private readonly int fightIndex;

        public FightStarted(int fightIndex)
        {
            this.fightIndex = fightIndex;
        }

        protected override void Register()
        {
            this.Tools.FindRequiredComponent<BattleState>().Battle.Actions.FightStarted += this.HandleFightStarted;
        }

        protected override void Unregister()
        {
            this.Tools.FindRequiredComponent<BattleState>().Battle.Actions.FightStarted -= this.HandleFightStarted;
        }

        private void HandleFightStarted(FightStartedArgs args)
        {
            if (args.FightIndex == this.fightIndex)
            {
                this.HandleTrigger();
            }
        }
    }

    public class LevelFailed : Trigger
    {
        private readonly int fightIndex;
        private readonly string condition;

        public LevelFailed(int fightIndex, string condition)
        {
            this.fightIndex = fightIndex;
            this.condition = condition;
        }

        protected override void Register()
        {
            this.Tools.FindRequiredComponent<BattleState>().Battle.Actions.FightLost += this.HandleFightLost;
        }

        protected override void Unregister()
        {
            this.Tools.FindRequiredComponent<BattleState>().Battle.Actions.FightLost -= this.HandleFightLost;
        }

        /// <summary>
        /// An empty or null condition needs an exact match, and "greater_or_equal" accepts any
        /// later fight. With fightIndex 2 and fight 4, only the second branch fires. Any other
        /// condition string never fires.
        /// </summary>
        private void HandleFightLost(int fight)
        {
            if (string.IsNullOrEmpty(this.condition) && fight == this.fightIndex)
            {
                this.HandleTrigger();
            }
            else if (this.condition == "greater_or_equal" && fight >= this.fightIndex)
            {
                this.HandleTrigger();
            }
        }
    }

    public class PreviousStepFinished : Trigger
    {
        /// <summary>
        /// Stored in Register so Unregister detaches from the same battle it subscribed to;
        /// Register must run first.
        /// </summary>
        private BattleState state;

        public PreviousStepFinished()
        {
        }

        /// <summary>
        /// Fires on whichever comes first: a tutorial step finishing or a battle starting.
        /// </summary>
        protected override void Register()
        {
            this.Tools.FindRequiredComponent<TutorialManager>().StepFinished += this.HandlePreviousStepFinished;
            this.state = this.Tools.FindRequiredComponent<BattleState>();
            this.state.Battle.Actions.BattleStarted += this.HandleBattleStarted;
        }

        protected override void Unregister()
        {
            this.Tools.FindRequiredComponent<TutorialManager>().StepFinished -= this.HandlePreviousStepFinished;
            this.state.Battle.Actions.BattleStarted -= this.HandleBattleStarted;
        }

        /// <summary>
        /// The finished step's name is not checked, so any finished step fires this trigger.
        /// </summary>
        private void HandlePreviousStepFinished(string stepName)
        {
            this.HandleTrigger();
        }

        private void HandleBattleStarted(BattleStartedArgs args)
        {
            this.HandleTrigger();
        }
    }
}

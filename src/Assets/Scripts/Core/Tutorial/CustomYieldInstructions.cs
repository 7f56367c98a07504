/*
 * Unity yield instructions that tutorial coroutines wait on. Unity polls keepWaiting every frame,
 * and each instruction returns true until a flag is set by a click, a timer, a tap or a battle or
 * session event. The constructors subscribe at once, so waiting starts when the instruction is
 * created, not at the first yield. Once its condition is met, each handler detaches itself, and
 * later events leave the flag set.
 */
using Brivabex.Ui;
using static Idle.Battle.BattleEvents;
using Idle.User;
using System.Collections;
using UnityEngine;

namespace Idle.Tutorial
{
    /// <summary>
    /// Completes when either of two named buttons is clicked.
    /// </summary>
    public class OrWaitForButtonClick : CustomYieldInstruction
    {
        private bool clicked;
        private CmButton button1;
        private CmButton button2;

        public OrWaitForButtonClick(string buttonName1, string buttonName2, Tools tools)
        {
            var go = tools.Find(buttonName1);
            this.button1 = go.GetRequiredComponent<CmButton>();
            this.button1.OnClick += this.HandleButtonClick;

            var go2 = tools.Find(buttonName2);
            this.button2 = go2.GetRequiredComponent<CmButton>();
            this.button2.OnClick += this.HandleButtonClick;
        }

        public override bool keepWaiting => !this.clicked;

        private void HandleButtonClick()
        {
            this.clicked = true;
            // Detaching from both buttons means a later click on the other button does nothing.
            this.button1.OnClick -= this.HandleButtonClick;
            this.button2.OnClick -= this.HandleButtonClick;
        }
    }

    /// <summary>
    /// Wait for specified time. Uses Unity coroutines to allow to wait for seconds.
    /// </summary>
    public class Wait : CustomYieldInstruction
    {
        private bool finished;
        private float time;

        public Wait(float time, Tools tools)
        {
            this.time = time;
            // The timer runs as a coroutine on tools, not on the instruction, and it starts
            // counting at construction.
            tools.StartCoroutine(this.WaitCoroutine(time));
        }

        public override bool keepWaiting => !this.finished;

        private IEnumerator WaitCoroutine(float time)
        {
            // WaitForSeconds is scaled by Time.timeScale, so a paused game also pauses this wait.
            yield return new WaitForSeconds(time);
            this.finished = true;
        }
    }

    public class WaitForArtefactCollection : CustomYieldInstruction
    {
        private bool collected;
        private readonly string artefactId;
        private readonly BattleState state;

        public WaitForArtefactCollection(string artefactId, Tools tools)
        {
            this.artefactId = artefactId;
            this.state = tools.FindRequiredComponent<BattleState>();
            this.state.Battle.Actions.ArtifactCollected += this.HandleArtifactCollected;
        }

        public override bool keepWaiting => !this.collected;

        private void HandleArtifactCollected(string artefactCollected)
        {
            // A null or empty artefactId acts as a wildcard, so any collected artefact completes
            // the wait; otherwise the ids must match exactly.
            if (artefactCollected == this.artefactId || string.IsNullOrEmpty(this.artefactId))
            {
                this.collected = true;
                this.state.Battle.Actions.ArtifactCollected -= this.HandleArtifactCollected;
            }
        }
    }

    public class WaitForAttack : CustomYieldInstruction
    {
        private bool attackUsed;
        private BattleState state;

        public WaitForAttack(Tools tools)
        {
            this.state = tools.FindRequiredComponent<BattleState>();
            this.state.Battle.Actions.ManualAttackUsed += this.HandleManualAttackUsed;
        }

        public override bool keepWaiting => !this.attackUsed;

        /// <summary>
        /// Any manual attack completes the wait; the attack details are ignored.
        /// </summary>
        private void HandleManualAttackUsed(ManualAttackArgs args)
        {
            this.attackUsed = true;
            this.state.Battle.Actions.ManualAttackUsed -= this.HandleManualAttackUsed;
        }
    }

    public class WaitForBossHpHealth : CustomYieldInstruction
    {
        private BattleState state;
        private float progressHp;
        private bool hpLowerThanTreshold;

        public WaitForBossHpHealth(float progressHp, Tools tools)
        {
            this.state = tools.FindRequiredComponent<BattleState>();
            this.progressHp = progressHp;
            this.state.Battle.Actions.TotalDamageChanged += this.HandleBossHPChanged;
        }

        public override bool keepWaiting => !this.hpLowerThanTreshold;

        private void HandleBossHPChanged(TotalDealtDamageArgs args)
        {
            // Only non-Normal fights count. The remaining share of boss HP must fall below
            // progressHp: with 1000 HP and 600 damage dealt, 400 of 1000 remain, which is below a
            // 0.5 threshold.
            if (args.Fight.FightType != Data.FightType.Normal && (args.Fight.BossHP - args.DamageDealt) / args.Fight.BossHP < this.progressHp)
            {
                this.state.Battle.Actions.TotalDamageChanged -= this.HandleBossHPChanged;
                this.hpLowerThanTreshold = true;
            }
        }
    }

    public class WaitForButtonClick : CustomYieldInstruction
    {
        private bool clicked;
        private CmButton button;

        public WaitForButtonClick(string buttonName, Tools tools)
        {
            var go = tools.Find(buttonName);
            this.button = go.GetRequiredComponent<CmButton>();
            this.button.OnClick += this.HandleButtonClick;
        }

        public override bool keepWaiting => !this.clicked;

        private void HandleButtonClick()
        {
            this.clicked = true;
            this.button.OnClick -= this.HandleButtonClick;
        }
    }

    /// <summary>
    /// The check runs only when the account changes, so a level-up that is already affordable at
    /// construction is not seen until the next AccountChanged event.
    /// </summary>
    public class WaitForLevelUpCanBePurchased : CustomYieldInstruction
    {
        private bool canBeLevelUp;

        public WaitForLevelUpCanBePurchased(Tools tools)
        {
            Root.Instance.Session.Events.AccountChanged += this.HandleAccountChanged;
        }

        public override bool keepWaiting => !this.canBeLevelUp;

        private void HandleAccountChanged(SessionEvents.AccountChangedArgs args)
        {
            if (Root.Instance.Session.Helper.GetUnitsWhichCanBeLeveledUp(true).Count > 0)
            {
                this.canBeLevelUp = true;
                Root.Instance.Session.Events.AccountChanged -= this.HandleAccountChanged;
            }
        }
    }

    public class WaitForTap : CustomYieldInstruction
    {
        private readonly Tools tools;
        private bool tapped;

        public WaitForTap(Tools tools)
        {
            this.tools = tools;
            // The touch layer calls HandleTap, which turns the layer off again before it marks the
            // wait done.
            tools.EnableTouchLayer(this.HandleTap);
        }

        public override bool keepWaiting => !this.tapped;

        private void HandleTap()
        {
            this.tools.DisableTouchLayer();
            this.tapped = true;
        }
    }

    public class WaitForUnitSelection : CustomYieldInstruction
    {
        private readonly BattleState state;
        private readonly string unitId;
        private bool unitSelected;

        public WaitForUnitSelection(string unitId, Tools tools)
        {
            this.state = tools.FindRequiredComponent<BattleState>();
            this.unitId = unitId;
            this.state.Battle.Actions.UnitArtifactSelected += this.HandleArtifactSelected;
        }

        public override bool keepWaiting => !this.unitSelected;

        private void HandleArtifactSelected(string artifactId)
        {
            // Needs an exact id match; an empty unitId is not a wildcard here.
            if (this.unitId == artifactId)
            {
                this.state.Battle.Actions.UnitArtifactSelected -= this.HandleArtifactSelected;
                this.unitSelected = true;
            }
        }
    }

    public class WaitForUpgradeCanBePurchased : CustomYieldInstruction
    {
        private bool canBePurchased;

        public WaitForUpgradeCanBePurchased(Tools tools)
        {
            Root.Instance.Session.Events.AccountChanged += this.HandleAccountChanged;
        }

        public override bool keepWaiting => !this.canBePurchased;

        private void HandleAccountChanged(SessionEvents.AccountChangedArgs args)
        {
            // Either kind of affordable upgrade, general or per unit, is enough to finish the
            // wait.
            if (Root.Instance.Session.Helper.GetGeneralUpgradesWhichCanBuy().Count > 0
                || Root.Instance.Session.Helper.GetUnitsWhichCanBuyUpgrades().Count > 0)
            {
                this.canBePurchased = true;
                Root.Instance.Session.Events.AccountChanged -= this.HandleAccountChanged;
            }
        }
    }
}

/*
 * Gathers the session's change notifications in one object that publishers and listeners share.
 * Each kind of change has a small args class whose readonly fields are set once in its
 * constructor. There is a matching event and a Fire method that wraps the given values in a new
 * args object and raises the event. Each Fire method raises its event only when someone has
 * subscribed, so firing with no listeners does nothing. Clear detaches every subscriber at once,
 * whoever added them.
 */
namespace Idle.User
{
    using System.Collections.Generic;
    using Idle.Data;

    public class SessionEvents
    {
        public class AccountChangedArgs
        {
            public readonly Account Account;

            public AccountChangedArgs(Account account)
            {
                this.Account = account;
            }
        }

        public class ProgressChangedArgs
        {
            public readonly Progress Progress;

            public ProgressChangedArgs(Progress progress)
            {
                this.Progress = progress;
            }
        }

        public class UnitAddedArgs
        {
            public readonly UnitInstance UnitInstance;

            public UnitAddedArgs(UnitInstance unitInstance)
            {
                this.UnitInstance = unitInstance;
            }
        }

        public class UnitHPChangedArgs
        {
            public readonly UnitInstance UnitInstance;
            /// <summary>
            /// Passed through unchanged from the second argument of FireUnitHPChanged; this class
            /// never sets it on its own.
            /// </summary>
            public readonly bool Revived;

            public UnitHPChangedArgs(UnitInstance unitInstance, bool revived)
            {
                this.UnitInstance = unitInstance;
                this.Revived = revived;
            }
        }

        public class TeamChangedArgs
        {
            /// <summary>
            /// Holds the caller's list reference rather than a copy, so subscribers and the caller
            /// share one list, and later edits to it are visible through these args.
            /// </summary>
            public readonly List<UnitInstance> Team;

            public TeamChangedArgs(List<UnitInstance> team)
            {
                this.Team = team;
            }
        }

        public class UnitsHiredArgs
        {
            public readonly UnitInstance Unit;

            public UnitsHiredArgs(UnitInstance unit)
            {
                this.Unit = unit;
            }
        }

        public class UnitUpgradeBoughtArgs
        {
            public readonly UnitInstance UnitInstance;
            /// <summary>
            /// Filled from the upgrade parameter of FireUnitUpgradeBought; this class does no
            /// checking of the string, so null or empty values reach subscribers as given.
            /// </summary>
            public readonly string UpgradeId;

            public UnitUpgradeBoughtArgs(UnitInstance unitInstance, string upgradeId)
            {
                this.UnitInstance = unitInstance;
                this.UpgradeId = upgradeId;
            }
        }

        public class UnitLeveledUpArgs
        {
            public readonly UnitInstance UnitInstance;

            public UnitLeveledUpArgs(UnitInstance unitInstance)
            {
                this.UnitInstance = unitInstance;
            }
        }

        public class GeneralUpgradeAddedArgs
        {
            public readonly string GeneralUpgradeId;

            public GeneralUpgradeAddedArgs(string generalUpgradeId)
            {
                GeneralUpgradeId = generalUpgradeId;
            }
        }

        public class IdleRewardAddedArgs
        {
            public readonly IdleReward Reward;

            public IdleRewardAddedArgs(IdleReward reward)
            {
                this.Reward = reward;
            }
        }

        public class BossFightRewardAddedArgs
        {
            public readonly Resources Reward;

            public BossFightRewardAddedArgs(Resources reward)
            {
                this.Reward = reward;
            }
        }

        public class DummyRewardAddedArgs
        {
            public readonly Resources Reward;

            public DummyRewardAddedArgs(Resources reward)
            {
                this.Reward = reward;
            }
        }

        /// <summary>
        /// Every event starts out null, so Fire calls do nothing until something subscribes.
        /// </summary>
        public SessionEvents()
        {
        }

        /// <summary>
        /// These are field-like events, so only this class can set them to null or invoke them;
        /// outside code can only add or remove handlers.
        /// </summary>
        public event System.Action<AccountChangedArgs> AccountChanged;
        public event System.Action<ProgressChangedArgs> ProgressChanged;
        public event System.Action<UnitAddedArgs> UnitAdded;
        public event System.Action<UnitHPChangedArgs> UnitHPChanged;
        public event System.Action<TeamChangedArgs> TeamChanged;
        public event System.Action<UnitsHiredArgs> UnitsHired;
        public event System.Action<UnitLeveledUpArgs> UnitLeveledUp;
        public event System.Action<GeneralUpgradeAddedArgs> GeneralUpgradeAdded;
        public event System.Action<UnitUpgradeBoughtArgs> UnitUpgradeBought;
        public event System.Action<BossFightRewardAddedArgs> BossFightRewardAdded;
        public event System.Action<DummyRewardAddedArgs> DummyRewardAdded;
        public event System.Action<IdleRewardAddedArgs> IdleRewardAdded;

        /// <summary>
        /// Assigning null drops all handlers, including ones other objects attached. After this,
        /// every Fire method returns without effect until handlers are added again, so any listener
        /// that must survive needs to resubscribe.
        /// </summary>
        public void Clear()
        {
            this.AccountChanged = null;
            this.ProgressChanged = null;
            this.UnitAdded = null;
            this.UnitHPChanged = null;
            this.TeamChanged = null;
            this.UnitsHired = null;
            this.UnitLeveledUp = null;
            this.GeneralUpgradeAdded = null;
            this.UnitUpgradeBought = null;
            this.BossFightRewardAdded = null;
            this.DummyRewardAdded = null;
            this.IdleRewardAdded = null;
        }

        /// <summary>
        /// The null check is needed because invoking a null delegate throws NullReferenceException.
        /// Handlers run synchronously in the order they were added. If one throws, the later ones
        /// are skipped and the exception reaches the caller of this method.
        /// </summary>
        public void FireAccountChanged(Account account)
        {
            if (this.AccountChanged != null)
            {
                this.AccountChanged(new AccountChangedArgs(account));
            }
        }

        /// <summary>
        /// Same pattern as FireAccountChanged, with the reward wrapped in a new IdleRewardAddedArgs
        /// on each call.
        /// </summary>
        public void FireIdleRewardAdded(IdleReward idleReward)
        {
            if (this.IdleRewardAdded != null)
            {
                this.IdleRewardAdded(new IdleRewardAddedArgs(idleReward));
            }
        }

        public void FireProgressChanged(Progress progress)
        {
            if (this.ProgressChanged != null)
            {
                this.ProgressChanged(new ProgressChangedArgs(progress));
            }
        }

        /// <summary>
        /// Boss-fight and dummy rewards use separate events even though both carry a Resources
        /// value, so a listener on one never hears the other.
        /// </summary>
        public void FireBossFightRewardAdded(Resources reward)
        {
            if (this.BossFightRewardAdded != null)
            {
                this.BossFightRewardAdded(new BossFightRewardAddedArgs(reward));
            }
        }

        public void FireDummyRewardAdded(Resources reward)
        {
            if (this.DummyRewardAdded != null)
            {
                this.DummyRewardAdded(new DummyRewardAddedArgs(reward));
            }
        }

        /// <summary>
        /// Raises the UnitAdded event; the method name differs from the event name, so search for
        /// UnitAdded when tracing subscribers.
        /// </summary>
        public void FireUnitAddedToTeam(UnitInstance unit)
        {
            if (this.UnitAdded != null)
            {
                this.UnitAdded(new UnitAddedArgs(unit));
            }
        }

        /// <summary>
        /// The revived flag goes into the args as given, so listeners can treat a revive apart from
        /// an ordinary HP change without comparing values themselves.
        /// </summary>
        public void FireUnitHPChanged(UnitInstance unit, bool revived)
        {
            if (this.UnitHPChanged != null)
            {
                this.UnitHPChanged(new UnitHPChangedArgs(unit, revived));
            }
        }

        public void FireTeamChanged(List<UnitInstance> team)
        {
            // Same null-guarded raise as the other Fire methods, written on one line.
            if (this.TeamChanged != null) this.TeamChanged(new TeamChangedArgs(team));
        }

        /// <summary>
        /// Each call carries exactly one unit; a listener receives one event per call.
        /// </summary>
        public void FireUnitsHired(UnitInstance unit)
        {
            if (this.UnitsHired != null)
            {
                this.UnitsHired(new UnitsHiredArgs(unit));
            }
        }

        public void FireUnitLeveledUp(UnitInstance unit)
        {
            if (this.UnitLeveledUp != null)
            {
                this.UnitLeveledUp(new UnitLeveledUpArgs(unit));
            }
        }

        /// <summary>
        /// The upgrade argument ends up in the args' UpgradeId field.
        /// </summary>
        public void FireUnitUpgradeBought(UnitInstance unitInstance, string upgrade)
        {
            if (this.UnitUpgradeBought != null)
            {
                this.UnitUpgradeBought(new UnitUpgradeBoughtArgs(unitInstance, upgrade));
            }
        }

        /// <summary>
        /// Only the upgrade id string is passed along, so listeners must look up anything else they
        /// need themselves.
        /// </summary>
        public void FireGeneralUpgradeAdded(string generalUpgradeId)
        {
            if (this.GeneralUpgradeAdded != null)
            {
                this.GeneralUpgradeAdded(new GeneralUpgradeAddedArgs(generalUpgradeId));
            }
        }
    }
}

/*
 * Drives the unit management panel. It opens and closes the panel through HireManagementView
 * animations and records the animation state the view reports back. It rebuilds the contents on
 * open, on a batch size change, after each purchase response, and on account changes while the
 * panel is visible. Refresh brings the UnitItem rows in line with the player's team, then places
 * the next-unit unlock row and the next general upgrades after them, using one running position
 * index. Purchases go through Session.Actions with a callback that refreshes the panel. A level-up
 * of several steps is sent as a chain of single LevelUpUnit calls, each sent from the previous
 * call's response.
 */
using Brivabex;
using Brivabex.Ui;
using Idle.Data;
using Idle.User;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace Idle.Ui
{
    [RequireComponent(typeof(HireManagementView))]
    [RequireComponent(typeof(UnitManagementFactory))]
    public class UnitManagementController : MonoGod
    {
        [SerializeField]
        HireManagementView view;

        [SerializeField]
        private UnitManagementFactory factory;

        [SerializeField]
        List<UnitBatchSelector> batchSelectors;

        [SerializeField]
        List<int> batchSizes;

        [SerializeField]
        GameObject unlockItem;

        [SerializeField]
        TextMeshProUGUI unlockNameText;

        [SerializeField]
        TextMeshProUGUI unlockCostText;

        [SerializeField]
        CmButton unlockButton;

        List<UnitItem> unitItems;
        List<GeneralUpgradeItem> generalUpgradeItems;
        /// <summary>
        /// Index into both batchSizes and batchSelectors. It starts at 0, so the first size is the
        /// default.
        /// </summary>
        int selectedBatch;

        public State state
        {
            get; private set;
        }

        /// <summary>
        /// Falls back to 1 when the index is past the end of batchSizes, for example when the list
        /// is empty.
        /// </summary>
        int BatchSize
        {
            get
            {
                return selectedBatch < batchSizes.Count ? batchSizes[selectedBatch] : 1;
            }
        }

        /// <summary>
        /// state starts as Closed so that the first Open call plays the open animation. The
        /// AccountChanged subscription is removed again in DestroyMe.
        /// </summary>
        protected override void AwakeMe()
        {
            state = State.Closed;
            unitItems = new List<UnitItem>();
            generalUpgradeItems = new List<GeneralUpgradeItem>();
            view.CloseClicked += HandleClose;
            view.StateChanged += HandleStateChanged;
            batchSelectors.ForEach(x => x.Clicked += HandleBatchSelected);
            unlockButton.onClick.AddListener(HandleUnlock);
            Root.Instance.Session.Events.AccountChanged += HandleAccountChanged;
        }

        /// <summary>
        /// Close and Open act only in the settled Open or Closed state, so calls made during an
        /// open or close animation are ignored.
        /// </summary>
        public void Close()
        {
            if (state == State.Open)
            {
                view.PlayCloseAnim();
            }
        }

        public void Open()
        {
            if (state == State.Closed)
            {
                view.PlayOpenAnim();
                // Refreshes right after starting the animation, so the contents are current while
                // it plays.
                Refresh();
            }
        }

        void Refresh()
        {
            int index = 0;
            List<UnitInstance> teamUnits = Root.Instance.Session.Player.Team.Units;
            // Removes rows whose unit has left the team. The walk goes backward so RemoveAt does
            // not skip entries.
            for (int i = unitItems.Count - 1; i >= 0; i--)
            {
                if (!teamUnits.Exists(x => x.Id == unitItems[i].Id))
                {
                    view.RemoveUnitItem(unitItems[i]);
                    unitItems.RemoveAt(i);
                }
            }

            for (int i = 0; i < teamUnits.Count; i++)
            {
                UnitItem unitItem = unitItems.Find(x => x.Id == teamUnits[i].Id);
                if (unitItem == null)
                {
                    unitItem = factory.CreateUnitItem(teamUnits[i].Id);
                    unitItems.Add(unitItem);
                    view.AddItem(unitItem.gameObject);
                    unitItem.LevelUpClicked += HandleLevelUp;
                    unitItem.UpgradeBuyClicked += HandleBuyUnitUpgrade;
                }

                // Positions follow team order, and index keeps counting for the rows placed after
                // the units.
                view.SetPosition(unitItem.gameObject, index++);
                unitItem.Refresh(teamUnits[i], BatchSize);
            }

            // The unlock row uses up a position even when it is hidden. With three team units, the
            // units take positions 0 to 2, the unlock row 3, and general upgrades start at 4.
            RefreshUnlockItem(index++);
            RefreshGeneralUpgrades(index);

            // The same i indexes batchSizes, so batchSizes needs at least as many entries as
            // batchSelectors.
            for (int i = 0; i < batchSelectors.Count; i++)
            {
                batchSelectors[i].SetCount("x" + batchSizes[i]);
                batchSelectors[i].SetSelected(i == selectedBatch);
            }
        }

        /// <summary>
        /// A unit that is already unlocked only needs adding to the team, so it is shown with cost
        /// 0. Otherwise the cost is next.Coins, and the button appears when gold covers it.
        /// </summary>
        void RefreshUnlockItem(int index)
        {
            UnitUnlock next = Root.Instance.Session.Helper.GetNextUnitToUnlock();
            unlockItem.SetActive(next != null);
            if (next == null)
            {
                return;
            }

            double coins = Root.Instance.Session.Player.UnlockedUnits.Contains(next.Id) ? 0 : next.Coins;
            view.SetPosition(unlockItem, index);
            unlockNameText.text = TextUtils.GetUnitName(next.Id);
            unlockCostText.text = NumberUtils.ConvertToSuffixNotation(coins, false, 2);
            unlockButton.SetActive(Root.Instance.Session.Player.Account.Resources.Gold >= coins);
        }

        /// <summary>
        /// Uses the same matching as the unit rows, keyed by Definition.Id. Removed general upgrade
        /// rows are destroyed directly rather than through the view.
        /// </summary>
        void RefreshGeneralUpgrades(int index)
        {
            List<GeneralUpgrade> nextUpgrades = Root.Instance.Session.Helper.GetNextGeneralUpgrades();
            for (int i = generalUpgradeItems.Count - 1; i >= 0; i--)
            {
                if (!nextUpgrades.Exists(x => x.Id == generalUpgradeItems[i].Definition.Id))
                {
                    Destroy(generalUpgradeItems[i].gameObject);
                    generalUpgradeItems.RemoveAt(i);
                }
            }

            for (int i = 0; i < nextUpgrades.Count; i++)
            {
                GeneralUpgradeItem upgradeItem = generalUpgradeItems.Find(x => x.Definition.Id == nextUpgrades[i].Id);
                if (upgradeItem == null)
                {
                    upgradeItem = factory.CreateGeneralUpgradeItem();
                    upgradeItem.Definition = nextUpgrades[i];
                    generalUpgradeItems.Add(upgradeItem);
                    view.AddItem(upgradeItem.gameObject);
                    upgradeItem.BuyClicked += HandleBuyGeneralUpgrade;
                }

                view.SetPosition(upgradeItem.gameObject, index++);
                upgradeItem.Refresh(nextUpgrades[i]);
            }
        }

        void HandleClose()
        {
            Close();
        }

        /// <summary>
        /// Maps the state names reported by the view to State; any other name leaves state
        /// unchanged. "Openning" is compared exactly as spelled.
        /// </summary>
        void HandleStateChanged(string stateName)
        {
            if (stateName == "Open")
            {
                state = State.Open;
            }
            else if (stateName == "Closed")
            {
                state = State.Closed;
            }
            else if (stateName == "Closing")
            {
                state = State.Closing;
            }
            else if (stateName == "Openning")
            {
                state = State.Openning;
            }
        }

        /// <summary>
        /// Changes made while the panel is hidden are skipped; Open refreshes anyway.
        /// </summary>
        void HandleAccountChanged(SessionEvents.AccountChangedArgs args)
        {
            if (view.IsVisible())
            {
                Refresh();
            }
        }

        void HandleBatchSelected(int index)
        {
            selectedBatch = index;
            Refresh();
        }

        void HandleLevelUp(UnitItem item)
        {
            LevelUp(item.Id, item.LevelUpCount);
        }

        /// <summary>
        /// Sends one LevelUpUnit per step and the next one only from the previous response. For a
        /// count of 3 that is three calls in a row, with Refresh only after the last. A count of 0
        /// or 1 sends a single call.
        /// </summary>
        void LevelUp(string unitId, int count)
        {
            Root.Instance.Session.Actions.LevelUpUnit(unitId, (resp) =>
            {
                if (count > 1)
                {
                    LevelUp(unitId, count - 1);
                }
                else
                {
                    Refresh();
                }
            });
        }

        void HandleBuyUnitUpgrade(UnitItem item, UnitUpgrade upgrade)
        {
            Root.Instance.Session.Actions.BuyUnitUpgrade(upgrade.Upgrade, item.Id, (resp) => { Refresh(); });
        }

        void HandleBuyGeneralUpgrade(GeneralUpgradeItem item)
        {
            Root.Instance.Session.Actions.BuyGeneralUpgrade(item.Definition.Id, (resp) => { Refresh(); });
        }

        /// <summary>
        /// An already unlocked unit is added to the team rather than unlocked again, which matches
        /// the zero cost shown by RefreshUnlockItem.
        /// </summary>
        void HandleUnlock()
        {
            UnitUnlock next = Root.Instance.Session.Helper.GetNextUnitToUnlock();
            if (Root.Instance.Session.Player.UnlockedUnits.Contains(next.Id))
            {
                Root.Instance.Session.Actions.AddUnitToTeam(next.Id, (resp) => { Refresh(); });
            }
            else
            {
                Root.Instance.Session.Actions.UnlockUnit(next.Id, (resp) => { Refresh(); });
            }
        }

        protected override void DestroyMe()
        {
            Root.Instance.Session.Events.AccountChanged -= HandleAccountChanged;
        }

        public enum State
        {
            Open,
            Closed,
            Closing,
            Openning
        }
    }
}

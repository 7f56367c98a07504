/*
 * One row of the unit management list. Given a unit instance and the selected batch size, Refresh
 * shows the portrait, name, level and attack. It also shows the summed cost and attack gain of
 * levelling up batchSize steps, a level bar with one segment per sub-level of the current level,
 * and the unit's unlocked upgrades. The row only raises LevelUpClicked and UpgradeBuyClicked and
 * leaves the purchase to its listener, here UnitManagementController. Id must be set before
 * Refresh, because the name text and the upgrade lookup use it.
 */
using Brivabex;
using Brivabex.Sl;
using Brivabex.Ui;
using Idle.Data;
using Idle.User;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Idle.Ui
{
    public class UnitItem : MonoGod
    {
        [SerializeField]
        Image portrait;

        [SerializeField]
        TextMeshProUGUI unitNameText;

        [SerializeField]
        TextMeshProUGUI levelText;

        [SerializeField]
        TextMeshProUGUI currentAttack;

        [SerializeField]
        TextMeshProUGUI levelUpAttackAddon;

        [SerializeField]
        TextMeshProUGUI levelUpCostText;

        [SerializeField]
        CmButton levelUpButton;

        [SerializeField]
        Transform levelBar;

        [SerializeField]
        Transform upgradesContainer;

        UnitManagementFactory factory;
        List<LevelBarSegment> segments;
        List<UnitUpgradeItem> upgradeItems;

        public string Id
        {
            get; set;
        }

        public int LevelUpCount
        {
            get; private set;
        }

        public event Action<UnitItem> LevelUpClicked;
        public event Action<UnitItem, UnitUpgrade> UpgradeBuyClicked;

        /// <summary>
        /// The factory is looked up in the scene, so a UnitManagementFactory must be present when
        /// this item wakes.
        /// </summary>
        protected override void AwakeMe()
        {
            levelUpButton.onClick.AddListener(HandleLevelUpClicked);
            factory = FindObjectOfType<UnitManagementFactory>();
            segments = new List<LevelBarSegment>();
            upgradeItems = new List<UnitUpgradeItem>();
        }

        public void Refresh(UnitInstance instance, int batchSize)
        {
            Helper helper = Root.Instance.Session.Helper;
            List<UnitLevel> progression = instance.Definition.Progression;

            portrait.sprite = Root.Instance.Services.Resolve<IResource>().Load<Sprite>(PathConst.UnitPortraitsPath + instance.Definition.Visual);
            unitNameText.text = TextUtils.GetUnitName(Id);
            levelText.text = instance.Level.ToString();

            int level = instance.Level;
            int subLevel = instance.SubLevel;
            double cost = 0;
            // Walks forward from the current level and sub-level, adding the cost of each step,
            // until batchSize steps are counted or the last progression level is reached. Example:
            // level 2, sub-level 3, four percentages at level 2 and batchSize 2. Step one costs
            // (2,3) and moves to (3,0); step two costs (3,0) and moves to sub-level 1.
            LevelUpCount = 0;
            while (LevelUpCount < batchSize && level < progression.Count - 1)
            {
                cost += helper.GetLevelUpCost(instance, level, subLevel);
                if (++subLevel >= progression[level].PercentagesList.Count)
                {
                    level++;
                    subLevel = 0;
                }

                LevelUpCount++;
            }

            // The batch counts as reachable only if it fits before the last level. With batch 10
            // and three steps left, LevelUpCount is 3, the gain and cost texts are blank and the
            // button is hidden.
            bool reachable = LevelUpCount == batchSize;
            double attack = helper.ComputeBaseUnitAttack(instance);
            currentAttack.text = NumberUtils.ConvertToSuffixNotation(attack, false, 1);
            // The gain is the attack at the level and sub-level reached after the batch minus the
            // current attack.
            levelUpAttackAddon.text = reachable ? "+" + NumberUtils.ConvertToSuffixNotation(helper.ComputeBaseUnitAttack(Id, level, subLevel) - attack, false, 1) : string.Empty;
            levelUpCostText.text = reachable ? NumberUtils.ConvertToSuffixNotation(cost, false, 2) : string.Empty;
            levelUpButton.SetActive(reachable && Root.Instance.Session.Player.Account.Resources.Gold >= cost);

            // The bar has one segment per sub-level of the current level.
            RefreshLevelBar(instance, progression[instance.Level].PercentagesList.Count);
            RefreshUpgrades(instance);
        }

        /// <summary>
        /// Grows or shrinks the kept segment list to count and reuses the segments it already has.
        /// It then highlights the first SubLevel segments: count 5 with SubLevel 2 lights segments
        /// 0 and 1.
        /// </summary>
        void RefreshLevelBar(UnitInstance instance, int count)
        {
            while (segments.Count < count)
            {
                LevelBarSegment segment = factory.CreateLevelBarSegment();
                segment.transform.SetParent(levelBar);
                segments.Add(segment);
            }

            while (segments.Count > count)
            {
                Destroy(segments[segments.Count - 1].gameObject);
                segments.RemoveAt(segments.Count - 1);
            }

            for (int i = 0; i < segments.Count; i++)
            {
                segments[i].SetHighlighted(i < instance.SubLevel, true);
            }
        }

        /// <summary>
        /// Brings the upgrade rows in line with the unlocked list, matching rows by Upgrade. Rows
        /// no longer unlocked are destroyed and missing ones are created. Each new row's BuyClicked
        /// is hooked once, when the row is created.
        /// </summary>
        void RefreshUpgrades(UnitInstance instance)
        {
            List<UnitUpgrade> unlocked = Root.Instance.Session.Helper.GetUnlockedUnitUpgrades(Id);
            // Walks backward so that RemoveAt does not shift rows that are still to be checked.
            for (int i = upgradeItems.Count - 1; i >= 0; i--)
            {
                if (!unlocked.Exists(x => x.Upgrade == upgradeItems[i].Definition.Upgrade))
                {
                    Destroy(upgradeItems[i].gameObject);
                    upgradeItems.RemoveAt(i);
                }
            }

            for (int i = 0; i < unlocked.Count; i++)
            {
                UnitUpgradeItem upgradeItem = upgradeItems.Find(x => x.Definition.Upgrade == unlocked[i].Upgrade);
                if (upgradeItem == null)
                {
                    upgradeItem = factory.CreateUnitUpgradeItem();
                    upgradeItem.Definition = unlocked[i];
                    upgradeItem.transform.SetParent(upgradesContainer);
                    upgradeItem.BuyClicked += HandleUpgradeBuyClicked;
                    upgradeItems.Add(upgradeItem);
                }

                // Row order follows the order of the unlocked list, including for rows that
                // already existed.
                upgradeItem.transform.SetSiblingIndex(i);
                upgradeItem.Refresh(instance);
            }
        }

        void HandleLevelUpClicked()
        {
            // The event is null when nothing is subscribed, so it is checked before raising.
            if (LevelUpClicked != null)
            {
                LevelUpClicked(this);
            }
        }

        void HandleUpgradeBuyClicked(UnitUpgradeItem item)
        {
            if (UpgradeBuyClicked != null)
            {
                UpgradeBuyClicked(this, item.Definition);
            }
        }
    }
}

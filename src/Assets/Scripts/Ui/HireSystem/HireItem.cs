/*
 * Shows one team unit as a hire row: building and unit portraits, building name, army size, hire
 * cost against owned resources, and the attack gained by hiring one more. Id is assigned by the
 * factory and is used to look up cost and hire eligibility, while Refresh receives the unit
 * instance itself. A click raises HireClicked with a count of 1 and plays a "+1" text effect on
 * the army count.
 */
using Brivabex;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Idle.Vis;
using Brivabex.Ui;
using Brivabex.Sl;

namespace Idle.Ui
{
    public class HireItem : MonoGod
    {
        [SerializeField]
        Image buildingPortrait;

        [SerializeField]
        Image unitPortrait;

        [SerializeField]
        TextMeshProUGUI buildingNameText;

        [SerializeField]
        TextMeshProUGUI armyCountText;

        [SerializeField]
        TextMeshProUGUI currentBaseAttack;

        [SerializeField]
        TextMeshProUGUI hireAttackAddon;

        [SerializeField]
        ResourcePanel hireCostPanel;

        [SerializeField]
        CmButton hireButton;

        UnitManagementFactory factory;
        IText text;

        Data.World world;

        /// <summary>
        /// Set by HireManagementFactory; the controller matches rows to team units by this value.
        /// </summary>
        public string Id
        {
            get; set;
        }

        public event Action<HireItem, long> HireClicked;

        protected override void AwakeMe()
        {
            hireButton.onClick.AddListener(HandleHireClicked);
            factory = FindObjectOfType<UnitManagementFactory>();

            text = Root.Instance.Services.Resolve<IText>();
            world = Root.Instance.Session.World;
        }

        /// <summary>
        /// Shown attack is the level's attack times army size, and the addon is the gain from one
        /// more unit. For example, attack 12 with an army of 5 shows 60 and "+12".
        /// </summary>
        public void Refresh(User.UnitInstance instance)
        {
            buildingPortrait.sprite = Root.Instance.Services.Resolve<IResource>().Load<Sprite>(PathConst.BuildingPortraitsPath + instance.Definition.Visual);
            unitPortrait.sprite = Root.Instance.Services.Resolve<IResource>().Load<Sprite>(PathConst.UnitPortraitsPath + instance.Definition.Visual);
            buildingNameText.text = TextUtils.GetBuildingName(instance.Id);
            hireCostPanel.Set(Root.Instance.Session.Helper.GetUnitHireCost(Id), Root.Instance.Session.Player.Account.Resources, true);
            armyCountText.text = instance.Army.ToString();

            float currAttack = instance.GetLevel().Attack * instance.Army;
            float nextAttack = instance.GetLevel().Attack * (instance.Army + 1);

            currentBaseAttack.text = NumberUtils.ConvertToSuffixNotation(currAttack, false, 1);
            hireAttackAddon.text = "+" + NumberUtils.ConvertToSuffixNotation(nextAttack - currAttack, false, 1);
            RefreshHireButton();
        }

        /// <summary>
        /// The button state follows Session.Helper.CanHireUnit for this Id and is recalculated on
        /// every Refresh.
        /// </summary>
        void RefreshHireButton()
        {
            hireButton.SetActive(Root.Instance.Session.Helper.CanHireUnit(Id));
        }

        /// <summary>
        /// The "+1" effect plays only when a listener is subscribed, which happens once the
        /// controller has wired this row.
        /// </summary>
        void HandleHireClicked()
        {
            if (HireClicked != null)
            {
                HireClicked(this, 1);
                StartCoroutine(BattleVisual.Instance.effects.PlayUpgradeTextEffect("+1", armyCountText.rectTransform, Color.green));
            }
        }
    }
}

/*
 * One unlocked upgrade row for a unit. Refresh fills the portrait, name, description and cost from
 * Definition, and shows the buy button only when Helper.CanBuyUnitUpgrade allows it. Clicks are
 * passed on through BuyClicked. Definition must be set before Refresh.
 */
using System;
using Brivabex;
using Brivabex.Sl;
using Brivabex.Ui;
using Idle.Data;
using Idle.User;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Idle.Ui
{
    public class UnitUpgradeItem : MonoGod
    {
        [SerializeField]
        Image portrait;

        [SerializeField]
        TextMeshProUGUI upgradeName;

        [SerializeField]
        TextMeshProUGUI description;

        [SerializeField]
        TextMeshProUGUI cost;

        [SerializeField]
        CmButton buyUpgradeButton;

        IText text;

        public UnitUpgrade Definition
        {
            get; set;
        }

        public event Action<UnitUpgradeItem> BuyClicked;

        protected override void AwakeMe()
        {
            text = Root.Instance.Services.Resolve<IText>();
            buyUpgradeButton.onClick.AddListener(HandleBuyClick);
        }

        public void Refresh(UnitInstance unit)
        {
            // Text keys come from the upgrade id: "crit" gives "STR_CRIT" for the name and
            // "STR_CRIT_DESC" for the description.
            string key = "STR_" + Definition.Upgrade.ToUpper();
            portrait.sprite = Root.Instance.Services.Resolve<IResource>().Load<Sprite>(PathConst.UnitUpgradesPath + Definition.Upgrade);
            upgradeName.text = text.GetText(key);
            description.text = text.GetText(key + "_DESC");
            cost.text = NumberUtils.ConvertToSuffixNotation(Definition.Coins, false, 2);
            buyUpgradeButton.SetActive(Root.Instance.Session.Helper.CanBuyUnitUpgrade(unit, Definition));
        }

        void HandleBuyClick()
        {
            if (BuyClicked != null)
            {
                BuyClicked(this);
            }
        }
    }
}

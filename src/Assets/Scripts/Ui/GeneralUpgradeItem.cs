/*
 * Shows one general upgrade as a list row: its cost, portrait, name, percentage description and,
 * when needed, a stage requirement. AwakeMe resolves the text service and wires the buy button, so
 * it has to run before Refresh uses that service. Refresh reads the player's gold and current
 * fight from the session to decide whether the buy button is shown. A click does no buying here;
 * it only raises BuyClicked with this row.
 */
using System;
using Brivabex.Sl;
using Brivabex.Ui;
using Idle.Data;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace Idle.Ui
{
    public class GeneralUpgradeItem : Brivabex.MonoGod
    {
        /// <summary>
        /// The row passes itself, so one handler can serve every row in a list.
        /// </summary>
        public event Action<GeneralUpgradeItem> BuyClicked;

        public GeneralUpgrade Definition { get; set; }
        
        [SerializeField] private Image portrait;
        [SerializeField] private TextMeshProUGUI upgradeName;
        [SerializeField] private TextMeshProUGUI description;
        [SerializeField] private TextMeshProUGUI cost;
        [SerializeField] private TextMeshProUGUI levelRequirement;
        [SerializeField] private CmButton buyButton;
        [SerializeField] private Image whiteRect;

        private IText text;

        protected override void AwakeMe()
        {
            this.text = Root.Instance.Services.Resolve<IText>();

            this.buyButton.onClick.AddListener(HandleBuyClick);
        }

        public void Refresh(GeneralUpgrade upgradeDef)
        {
            var player = Root.Instance.Session.Player;
            var world = Root.Instance.Session.World;
            
            this.cost.text = NumberUtils.ConvertToSuffixNotation(upgradeDef.Coins, false, 2);
            var haveEnoughCoins = player.Account.Resources.Gold >= upgradeDef.Coins;
            // The stage comes from the world's fight at the player's current Fight index; for
            // example, a fight with Stage 3 meets an upgrade that needs Stage 3, because the check
            // is >=.
            var hasEnoughStage = world.Fights[player.Progress.Fight].Stage >= upgradeDef.Stage;

            // Both checks must pass. Enough gold with too low a stage still hides the button, and
            // the requirement text below then explains why.
            this.buyButton.SetActive(haveEnoughCoins && hasEnoughStage);

            if (hasEnoughStage)
            {
                this.levelRequirement.enabled = false;
            }
            else
            {
                this.levelRequirement.enabled = true;
                this.levelRequirement.text = text.GetText("STR_YOU_NEED_FINISH_STAGE",
                    new [] {"STAGE", upgradeDef.Stage.ToString()});
            }

            this.portrait.sprite = Root.Instance.Services.Resolve<Brivabex.Sl.IResource>()
                .Load<Sprite>(PathConst.GeneralUpgradesPath + upgradeDef.Visual);
            this.upgradeName.text = this.text.GetText(upgradeDef.Name);
            this.description.text = this.text.GetText(upgradeDef.Description,
                new []{"VALUE", ((int) (upgradeDef.Amount * 100)).ToString()});
        }

        private void HandleBuyClick()
        {
            this.BuyClicked?.Invoke(this);
        }
    }
}

/*
 * Shows a badge while the unit held by the linked UnitItem has an upgrade that can be bought. The
 * check runs at setup and on each account change.
 */
using Idle.User;
using UnityEngine;

namespace Idle.Ui.Notification
{
    public class ExistUnitUpgradeWhichCanBuy : NotificationBase
    {
        [SerializeField] private UnitItem unitItem;

        protected override void AwakeMe()
        {
            Root.Instance.Session.Events.AccountChanged += HandleAccountChanged;

            Refresh();
        }

        protected override void DestroyMe()
        {
            Root.Instance.Session.Events.AccountChanged -= HandleAccountChanged;
        }
        
        void HandleAccountChanged(SessionEvents.AccountChangedArgs args)
        {
            Refresh();
        }
        
        private void Refresh()
        {
            // Reads unitItem.Id on every refresh, so the badge follows whichever unit that item
            // holds at the time; unitItem must be assigned.
            SetVisible(Root.Instance.Session.Helper.GetUnitUpgradesWhichCanBuy(unitItem.Id).Count > 0);
        }
    }
}

/*
 * Shows a badge while at least one unit can be hired. It checks the session's hireable-unit list
 * once at setup and again on every account change.
 */
using Idle.User;
using UnityEngine;

namespace Idle.Ui.Notification
{
    public class ExistUnitToHire : NotificationBase
    {
        protected override void AwakeMe()
        {
            Root.Instance.Session.Events.AccountChanged += HandleAccountChanged;

            Refresh();
        }

        protected override void DestroyMe()
        {
            // Unsubscribing stops the session event from calling Refresh on this destroyed
            // component.
            Root.Instance.Session.Events.AccountChanged -= HandleAccountChanged;
        }


        void HandleAccountChanged(SessionEvents.AccountChangedArgs args)
        {
            Refresh();
        }

        private void Refresh()
        {
            SetVisible(Root.Instance.Session.Helper.GetUnitsWhichCanBeHired().Count > 0);
        }
    }
}

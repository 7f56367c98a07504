using Brivabex.Ui;
using UnityEngine;

namespace Idle.Ui.Notification
{
    public abstract class NotificationBase : Brivabex.MonoGod
    {
        [SerializeField] private GameObject notificationContainer;

        protected void SetVisible(bool visible)
        {
            notificationContainer.SetActive(visible);
        }
    }
}

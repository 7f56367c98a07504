/*
 * Base for badge components: subclasses decide visibility and call SetVisible, which turns the
 * assigned container object on or off.
 */
using Brivabex.Ui;
using UnityEngine;
using UnityEngine.Events;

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

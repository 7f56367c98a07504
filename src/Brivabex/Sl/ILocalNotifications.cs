/*
 * Contract for a service whose only operation clears local notifications.
 */
namespace Brivabex.Sl
{
    public interface ILocalNotifications
    {
        void ClearNotifications();
    }
}

/*
 * ClearNotifications has an empty body here, so calling it has no effect.
 */
namespace Brivabex.Sl
{
    public class LocalNotificatonService : ILocalNotifications
    {
        public void ClearNotifications()
        {
        }
    }
}

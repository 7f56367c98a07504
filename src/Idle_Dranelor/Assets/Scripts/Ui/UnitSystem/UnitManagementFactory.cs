using Brivabex;

namespace Idle.Ui
{
    public class UnitManagementFactory : MonoGod
    {
    }
}

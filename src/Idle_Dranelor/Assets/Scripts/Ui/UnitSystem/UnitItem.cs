using Brivabex;

namespace Idle.Ui
{
    public class UnitItem : MonoGod
    {
        public string Id
        {
            get; set;
        }
    }
}

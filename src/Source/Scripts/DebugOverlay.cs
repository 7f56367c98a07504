/*
 * Declares an empty DebugOverlay component deriving from MonoGod, with no own behavior.
 */
namespace Idle
{
    using Brivabex;

    public class DebugOverlay : MonoGod
    {
        public DebugOverlay()
        {
        }
    }
}

/*
 * Plain data holder for a single integer coin count.
 */
namespace Idle.Gesture
{
    public class GameUiModel
    {
        public int Coins;
    }
}

/*
 * Pairs a unit id with a coin amount, used in the world's team and unlock lists.
 */
namespace Idle.Data
{
    public class UnitUnlock
    {
        public string Id;
        public double Coins;
    }
}

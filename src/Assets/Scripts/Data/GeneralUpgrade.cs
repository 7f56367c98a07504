/*
 * General upgrade data: a BattleGeneralMultiplicatorType with an amount, a coin value, a stage,
 * the id of a required upgrade, and visual, name and description strings.
 */
namespace Idle.Data
{
    public class GeneralUpgrade
    {
        public string Id;
        public BattleGeneralMultiplicatorType Type;
        public float Amount;
        public double Coins;
        public int Stage;
        public string RequiredUpgrade;
        public string Visual;
        public string Name;
        public string Description;
    }
}

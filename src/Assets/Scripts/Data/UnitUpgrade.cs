/*
 * One step of a unit's upgrade chain: multiplier kind and amount, coin and population amounts,
 * level and names of required upgrades.
 */
using System.Collections.Generic;

namespace Idle.Data
{
    public class UnitUpgrade
    {
        public string Upgrade;
        public BattleUnitMultiplicatorType BaseDefinition;
        public float Amount;
        public double Coins;
        public long Population;
        public int Level;
        public List<string> RequiredUpgradesList;
    }
}

/*
 * Stats for one unit level; WorldConverter fills AbsolutePercentage as running sums of
 * PercentagesList.
 */
using System.Collections.Generic;

namespace Idle.Data
{
    public class UnitLevel
    {
        public float Attack;
        public float HP;
        public double Cost;
        public List<float> PercentagesList;
        public List<float> AbsolutePercentage;
    }
}

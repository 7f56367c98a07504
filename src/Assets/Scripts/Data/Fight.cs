/*
 * Describes one fight: its type, stage, environment and boss visual, boss HP and enemy DPS, a
 * dummy count with visual and drop-rate lists, a Resources reward, and slider gold settings.
 */
using System.Collections.Generic;

namespace Idle.Data
{
    public class Fight
    {
        public FightType FightType;
        public int Stage;
        public string Environment;
        public string BossVisual;
        public double BossHP;
        public double EnemyDPS;
        public int DummyCount;
        public List<string> DummyVisualList;
        public List<int> DummyDropRateList;
        public Resources Reward;
        public double SliderGoldMultiplier;
        public bool UseResourcesInSlider;
    }
}

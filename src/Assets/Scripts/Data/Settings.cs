/*
 * Plain field container for numeric tuning values (idle time limits, fight delays and time limits,
 * revive delay, slider attack constants, dummy speed) and three integer coin lists. It has no
 * logic and is reached through World.Settings.
 */
using System.Collections.Generic;

namespace Idle.Data
{
    public class Settings
    {
        public float MaxIdleTime;
        public int MaxIdleBattles;
        public float IdleExtraTimeTreshold;
        public float MinIdleTime;
        public float OfflineFullHPRecoveryTime;
        public float BossFightTimeLimit;
        public float DelayFirstFight;
        public float DelayBetweenFights;
        public float ReviveDelay;
        public double SliderAttackLogBase;
        public double SliderAttackMultiplier;
        public int SurveyAfterFight;
        public float DummySpeed;
        public List<int> DroppedCoinsFromBossList;
        public List<int> DroppedCoinsFromDummiesList;
        public List<int> DroppedCoinsFromSliderList;
    }
}

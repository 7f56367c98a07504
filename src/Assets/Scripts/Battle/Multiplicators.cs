/*
 * Computes battle multipliers from the player's upgrades and the world's upgrade definitions.
 * Player and World are fetched through resolver delegates on each access, so every call sees the
 * current objects rather than ones captured at construction. Most methods start at 1 and add each
 * matching upgrade's Amount, so bonuses stack additively: two +0.25 upgrades give 1.5, not 1.5625.
 * The artifact multiplier instead replaces the 1 with a value looked up by level. Only
 * GetGlobalHPMultiplier checks for a null player.
 */
using System;
using Idle.Data;
using Idle.User;

namespace Idle.Battle {
    public class Multiplicators {
        private readonly Func<Player> playerResolver;
        private readonly Func<World> worldResolve;

        public Multiplicators(Func<Player> playerResolver, Func<World> worldResolve) {
            this.playerResolver = playerResolver;
            this.worldResolve = worldResolve;
        }

        /// <summary>
        /// Each read calls the resolver again, so inside the loops below the player is resolved
        /// once per iteration.
        /// </summary>
        private Player player => playerResolver();
        private World world => worldResolve();

        /// <summary>
        /// The artifact counts only while the current Unix time in milliseconds is within
        /// [StartTime, EndTime). Level is 1-based: level 3 reads MultiplierList[2].
        /// </summary>
        public float GetArtifactMultiplier(UnitInstance unit) {
            float multiplicator = 1;
            if(unit.Artifact != null
                && TimeUtils.UnixTimeNowMilliseconds() >= unit.Artifact.StartTime
                && TimeUtils.UnixTimeNowMilliseconds() < unit.Artifact.EndTime) {
                multiplicator = world.Artifacts[unit.Id].MultiplierList[unit.Artifact.Level - 1];       //level to index
            }
            return multiplicator;
        }

        /// <summary>
        /// Each owned upgrade is matched in unit.UpgradesDefinitions. HeroDpsIncrease always
        /// counts, while the boss and normal variants count only when useFightType is true. Any
        /// fight type other than Normal counts as a boss fight. Example: +0.1 general and +0.2 boss
        /// in a boss fight give 1.3, or 1.1 with useFightType false.
        /// </summary>
        public float GetUnitAttackMultiplier(UnitInstance unit, FightType fightType, bool useFightType = true) {
            float multiplicator = 1f;
            foreach(var upgrade in unit.Upgrades) {
                var definition = unit.UpgradesDefinitions
                    .Find(x =>
                          x.Upgrade == upgrade);
                if(definition.BaseDefinition == BattleUnitMultiplicatorType.HeroDpsIncrease) {
                    multiplicator += definition.Amount;
                } else {
                    if(useFightType && (definition.BaseDefinition == BattleUnitMultiplicatorType.HeroDpsIncreaseBossEnemies && fightType != FightType.Normal)) {
                        multiplicator += definition.Amount;
                    }
                    if(useFightType && (definition.BaseDefinition == BattleUnitMultiplicatorType.HeroDpsIncreaseNormalEnemies && fightType == FightType.Normal)) {
                        multiplicator += definition.Amount;
                    }
                }
            }
            return multiplicator;
        }

        /// <summary>
        /// Returns 1 when there is no player; otherwise sums every HeroHPIncrease general upgrade.
        /// </summary>
        public float GetGlobalHPMultiplier() {
            float multiplicator = 1;
            if(player != null) {
                for (int i = 0; i < player.GeneralUpgrades.Count; ++i) {
                    var generalUpgradeDefinition = world.GeneralUpgrades
                        .Find(x =>
                              x.Id == player.GeneralUpgrades[i]);

                    if(generalUpgradeDefinition.Type == BattleGeneralMultiplicatorType.HeroHPIncrease) {
                        multiplicator += generalUpgradeDefinition.Amount;
                    }
                }
            }
            return multiplicator;
        }

        /// <summary>
        /// Combines two sources. General coin upgrades are split by fight type, as in the attack
        /// multiplier. GoldIncreaseInBattle upgrades come from every team unit, looked up in
        /// world.UnitsUpgradesChain under that unit's Id, so the whole team's bonuses add together.
        /// </summary>
        public float GetGlobalGoldRewardMultiplicator(FightType fightType) {
            float multiplicator = 1;
            for (int i = 0; i < player.GeneralUpgrades.Count; ++i) {
                var generalUpgradeDefinition = world.GeneralUpgrades
                    .Find(x => x.Id == player.GeneralUpgrades[i]);
                if(generalUpgradeDefinition.Type == BattleGeneralMultiplicatorType.CoinsFromNormalBattlesIncrease && fightType == FightType.Normal){
                    multiplicator += generalUpgradeDefinition.Amount;
                } else if(generalUpgradeDefinition.Type == BattleGeneralMultiplicatorType.CoinsFromBossBattlesIncrease && fightType != FightType.Normal) {
                    multiplicator += generalUpgradeDefinition.Amount;
                }
            }
            foreach (var unit in player.Team.Units) {
                foreach (var upgrade in unit.Upgrades) {
                    var unitUpgradeDefinition = world.UnitsUpgradesChain[unit.Id]
                        .Find(x =>
                              x.Upgrade == upgrade);
                    if(unitUpgradeDefinition.BaseDefinition == BattleUnitMultiplicatorType.GoldIncreaseInBattle) {
                        multiplicator += unitUpgradeDefinition.Amount;
                    }
                }
            }
            return multiplicator;
        }

        public float GetCoinsFromSlidingMultiplicator() {
            float multiplicator = 1f;
            for (int i = 0; i < player.GeneralUpgrades.Count; ++i) {
                var generalUpgradeDefinition = world.GeneralUpgrades
                    .Find(x =>
                          x.Id == player.GeneralUpgrades[i]);
                if(generalUpgradeDefinition.Type == BattleGeneralMultiplicatorType.CoinsFromSlidingIncrease) {
                    multiplicator += generalUpgradeDefinition.Amount;
                }
            }
            return multiplicator;
        }

        /// <summary>
        /// Counts only general HeroDpsIncrease upgrades; per-unit upgrades of that type are summed
        /// separately by GetUnitAttackMultiplier.
        /// </summary>
        public float GetGlobalAttackMultiplicator() {
            float multiplicator = 1f;
            for (int i = 0; i < player.GeneralUpgrades.Count; ++i) {
                var generalUpgradeDefinition = world.GeneralUpgrades
                    .Find(x =>
                          x.Id == player.GeneralUpgrades[i]);
                if(generalUpgradeDefinition.Type == BattleGeneralMultiplicatorType.HeroDpsIncrease) {
                    multiplicator += generalUpgradeDefinition.Amount;
                }
            }
            return multiplicator;
        }
    }
}

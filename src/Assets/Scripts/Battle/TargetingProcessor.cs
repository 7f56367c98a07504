/*
 * Chooses attack targets in battle. Enemy units get one random player unit whose HP is above zero.
 * Player units get enemies chosen by a TargetingType, but only from the first maxVisibleEnemies
 * entries of the enemy list. Filtering writes into buffers held by the processor and cleared on
 * every call. So the list returned for All, and the empty list returned when no player unit is
 * alive, is that same buffer and changes on the next call. The other selectors build new lists.
 */
using System.Collections.Generic;
using System.Linq;
using Idle.Data;

namespace Idle.Battle {
public class TargetingProcessor {
    readonly int maxVisibleEnemies;
    List<UnitManager.RuntimeEnemyUnit> filteredEnemyList;
    List<UnitManager.RuntimePlayerUnit> filteredPlayerList;
    List<int> tmpIntList;

    public TargetingProcessor(int maxVisibleEnemies) {
        this.maxVisibleEnemies = maxVisibleEnemies;
        // The capacity equals the visible cap, which is the most this buffer ever holds.
        filteredEnemyList = new List<UnitManager.RuntimeEnemyUnit>(maxVisibleEnemies);
        filteredPlayerList = new List<UnitManager.RuntimePlayerUnit>();
    }

    public List<UnitManager.RuntimePlayerUnit> GetTargetsForEnemyUnit(List<UnitManager.RuntimePlayerUnit> playerUnits) {
        List<UnitManager.RuntimePlayerUnit> filteredPlayerUnits = FilterAliveUnits(playerUnits);
        if(filteredPlayerUnits.Count > 0) {
            var targets = new List<UnitManager.RuntimePlayerUnit>();
            targets.Add(filteredPlayerUnits.GetRandomElement());
            return targets;
        }
        return filteredPlayerUnits;
    }

    public List<UnitManager.RuntimeEnemyUnit> GetTargetsForPlayerUnit(List<UnitManager.RuntimeEnemyUnit> enemies, TargetingType targetingType, int targetingParam) {
        var filteredEnemies = FilterEnemiesByVisibility(enemies);
        switch (targetingType) {
        case TargetingType.All:
            return filteredEnemies;
        case TargetingType.LeastHp:
            return Target_LeastHp(filteredEnemies);
        case TargetingType.MostHp:
            return Target_MostHp(filteredEnemies);
        case TargetingType.RandomInRow:
            return Target_RandomInRow(filteredEnemies, targetingParam);
        case TargetingType.RandomMore:
            return Target_RandomMore(filteredEnemies, targetingParam);
        case TargetingType.Strongest:
            return Target_Strongest(filteredEnemies);
        case TargetingType.Weakest:
            return Target_Weakest(filteredEnemies);
        default:
            // Any TargetingType not listed above throws instead of returning an empty list.
            throw new System.NotSupportedException("Targetting type " + targetingType + " is not supported");
        }
    }

    List<UnitManager.RuntimeEnemyUnit> FilterEnemiesByVisibility(List<UnitManager.RuntimeEnemyUnit> enemies) {
        filteredEnemyList.Clear();
        // Visibility goes by position only. A cap of 3 with 5 enemies keeps indices 0 to 2, and
        // with 2 enemies it keeps both.
        int maxIndex = System.Math.Min(maxVisibleEnemies, enemies.Count);
        for (int i = 0; i < maxIndex; i++) {
            filteredEnemyList.Add(enemies[i]);
        }
        return filteredEnemyList;
    }

    List<UnitManager.RuntimePlayerUnit> FilterAliveUnits(List<UnitManager.RuntimePlayerUnit> playerUnits) {
        filteredPlayerList.Clear();
        for (int i = 0; i < playerUnits.Count; ++i) {
            // Units at exactly zero HP count as dead.
            if(playerUnits[i].UnitInstance.HP > 0)
                filteredPlayerList.Add(playerUnits[i]);
        }
        return filteredPlayerList;
    }

    List<UnitManager.RuntimeEnemyUnit> Target_LeastHp(List<UnitManager.RuntimeEnemyUnit> enemies) {
        var result = new List<UnitManager.RuntimeEnemyUnit>();
        // Index stays -1 unless some HP beats the starting value, so at least one visible enemy is
        // required. Strict comparison keeps the earliest of tied enemies.
        int index = -1;
        double minHP = double.MaxValue;
        for (int i = 0; i < enemies.Count; i++) {
            if(enemies[i].HP < minHP) {
                minHP = enemies[i].HP;
                index = i;
            }
        }
        result.Add(enemies[index]);
        return result;
    }

    List<UnitManager.RuntimeEnemyUnit> Target_MostHp(List<UnitManager.RuntimeEnemyUnit> enemies) {
        var result = new List<UnitManager.RuntimeEnemyUnit>();
        int index = -1;
        // Mirrors Target_LeastHp with MinValue as the start, so the first enemy always wins and
        // ties go to the lowest index.
        double maxHP = double.MinValue;
        for (int i = 0; i < enemies.Count; i++) {
            if(enemies[i].HP > maxHP) {
                maxHP = enemies[i].HP;
                index = i;
            }
        }
        result.Add(enemies[index]);
        return result;
    }

    List<UnitManager.RuntimeEnemyUnit> Target_RandomInRow(List<UnitManager.RuntimeEnemyUnit> enemies, int count) {
        var result = new List<UnitManager.RuntimeEnemyUnit>();
        // Count is clamped to the list size before the run start is drawn. For example, 5 enemies
        // and count 3 call RandomBetween(0, 3), and the run covers start through start + 2.
        count = System.Math.Min(enemies.Count, count);
        int start = RandomGenerator.RandomBetween(0, enemies.Count - count + 1);
        for (int i = start; i < start + count; i++) {
            result.Add(enemies[i]);
        }
        return result;
    }

    List<UnitManager.RuntimeEnemyUnit> Target_RandomMore(List<UnitManager.RuntimeEnemyUnit> enemies, int count) {
        // The number returned and the handling of a count larger than the list are left to
        // GetRandomElements.
        return enemies.GetRandomElements(count);
    }

    /// <summary>
    /// Strongest and Weakest compare TotalHP instead of current HP, which is what sets them apart
    /// from MostHp and LeastHp.
    /// </summary>
    List<UnitManager.RuntimeEnemyUnit> Target_Strongest(List<UnitManager.RuntimeEnemyUnit> enemies) {
        var result = new List<UnitManager.RuntimeEnemyUnit>();
        int index = -1;
        double maxHP = double.MinValue;
        for (int i = 0; i < enemies.Count; i++) {
            if(enemies[i].TotalHP > maxHP) {
                maxHP = enemies[i].TotalHP;
                index = i;
            }
        }
        result.Add(enemies[index]);
        return result;
    }

    List<UnitManager.RuntimeEnemyUnit> Target_Weakest(List<UnitManager.RuntimeEnemyUnit> enemies) {
        var result = new List<UnitManager.RuntimeEnemyUnit>();
        // Same scan and the same non-empty requirement as Target_LeastHp, with ties resolved
        // toward the earliest enemy.
        int index = -1;
        double minHP = double.MaxValue;
        for (int i = 0; i < enemies.Count; i++) {
            if(enemies[i].TotalHP < minHP) {
                minHP = enemies[i].TotalHP;
                index = i;
            }
        }
        result.Add(enemies[index]);
        return result;
    }
}
}

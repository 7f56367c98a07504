/*
 * Defines a running battle: Init with a BattleContext, Update with a time step, Quit, a query for
 * the current Fight, and player inputs such as manual attacks, misses, slide hits and leaving a
 * fight or the battle.
 */
using Idle.Data;

namespace Idle.Battle
{
    public interface IBattle
    {
        BattleEvents Actions { get; set; }
        BattleVariableOverrider Overriders { get; }
        void Init(BattleContext context);
        void Update(float dt);
        void Quit();
        Fight CurrentFight();
        void ActivateArtifactCollecting(string unitId);
        void DeactivateArtifactCollecting();
        void ManualAttack(int comboCounter);
        void Miss();
        void CoinsFromSlidingHit();
        void ResourceFromSlidingHit(string type, long count);
        void LeaveGrindingFight();
        void LeaveBattle();
    }
}

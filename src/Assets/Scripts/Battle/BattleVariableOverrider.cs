namespace Idle.Battle
{
    /// <summary>
    /// Class to define some variable, necessary for tutorial battle.
    /// </summary>
    public class BattleVariableOverrider
    {
        public bool ForceGrinding;
        public bool PlayerUnitsAttacking = true;
        public bool ManualAttackEnabled = true;
    }
}

using System;

namespace Idle.Vis
{
    public class AttackComponent : VisComponent
    {
        public enum AttackType
        {
            Melee,
            Ranged,
            Ground,
            Spear
        }

        public AttackType Attack;

        public event Action<Visual> AttackStarted;

        public void PlaySingleFight()
        {
            throw new NotImplementedException("issue 6");
        }

        public bool IsAttacking()
        {
            throw new NotImplementedException("issue 6");
        }
    }
}

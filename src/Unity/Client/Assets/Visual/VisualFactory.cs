using System;
using Brivabex;
using Idle.Battle;
using Idle.User;
using UnityEngine;

namespace Idle.Vis
{
    public class VisualFactory : MonoGod
    {
        public Visual CreateTeamUnit(UnitInstance unit, IBattle battle)
        {
            throw new NotImplementedException("issue 6");
        }

        public Visual CreateBoss(string visual)
        {
            throw new NotImplementedException("issue 6");
        }

        public Visual CreateDummy(string visual, double hp)
        {
            throw new NotImplementedException("issue 6");
        }

        public Sprite LoadIcon(string name)
        {
            throw new NotImplementedException("issue 6");
        }

        public Sprite LoadResourceIcon(string name)
        {
            throw new NotImplementedException("issue 6");
        }

        public Sprite LoadEnvironmentBg(int fightIndex)
        {
            throw new NotImplementedException("issue 6");
        }
    }
}

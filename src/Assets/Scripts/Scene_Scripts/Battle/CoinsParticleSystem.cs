using System;
using System.Collections;
using Brivabex;
using UnityEngine;

namespace Idle.Vis
{
    public class CoinsParticleSystem : MonoGod
    {
        public int particleCount;

        public IEnumerator Play(int speed, GameObject target, float groundY)
        {
            throw new NotImplementedException("issue 6");
        }
    }
}

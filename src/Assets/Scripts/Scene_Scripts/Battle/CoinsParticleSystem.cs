/*
 * Coroutine that moves the coin object straight to ground height, then to the target, at constant
 * speed, and destroys it on arrival.
 */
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
            var start = transform.position;
            var ground = new Vector3(start.x, groundY, start.z);
            // Read once, so a target that moves during the flight is not followed.
            var end = target.transform.position;

            // Duration is distance over speed: a 4-unit drop at speed 2 takes 2 seconds.
            yield return StartCoroutine(VisualUtils.Iterate(start, ground, (ground - start).magnitude / speed, position => transform.position = position));
            yield return StartCoroutine(VisualUtils.Iterate(ground, end, (end - ground).magnitude / speed, position => transform.position = position));

            Destroy(gameObject);
        }
    }
}

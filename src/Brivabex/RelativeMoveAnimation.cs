/*
 * Coroutines that move this object's transform from a start point to an end point over a duration.
 * One curve gives progress along the line and another gives a sideways offset. The shorter
 * overloads fill in the serialized direction or duration and run the full overload as a nested
 * coroutine.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Brivabex
{
    public class RelativeMoveAnimation : MonoGod
    {
        public bool DestroyAfterFinish;
        
        [SerializeField]
        AnimationCurve distanceCurve;

        [SerializeField]
        AnimationCurve deviationCurve;

        [SerializeField]
        float duration;

        [SerializeField]
        Vector3 direction;

        [SerializeField]
        Vector2 randomizedDeviaton;

        [SerializeField]
        bool usedRandomizedDeviation;

        [SerializeField]
        bool useLocalPosition;
        

        public IEnumerator Move(Vector3 startPos)
        {
            // The end point is the start offset by the serialized direction.
            yield return StartCoroutine(Move(startPos, startPos + direction, duration));
        }

        public IEnumerator Move(Vector3 startPos, Vector3 endPos)
        {
            yield return StartCoroutine(Move(startPos, endPos, duration));
        }

        public IEnumerator Move(Vector3 startPos, Vector3 endPos, float duration)
        {
            var startTime = Time.time;
            var distance = (startPos - endPos).magnitude;
            var normDir = (endPos - startPos).normalized;
            // Perpendicular in the XY plane; the z of the direction plays no part in the offset.
            var perpNormDir = new Vector3(-normDir.y, normDir.x, 0);

            // Example: start (0,0,0) and end (4,0,0) give distance 4, direction (1,0,0) and
            // perpendicular (0,1,0); with distance curve 0.5, deviation curve 0.2 and a random
            // factor of 2 the point is (2, 0.4, 0).
            var randomizedDeviation = usedRandomizedDeviation ? UnityEngine.Random.Range(randomizedDeviaton.x, randomizedDeviaton.y) : 1;

            while (true)
            {
                var normalizedTime = Math.Min(1, (Time.time - startTime) / duration);
                var pos = startPos + normDir * distanceCurve.Evaluate(normalizedTime) * distance;

                pos += perpNormDir * deviationCurve.Evaluate(normalizedTime) * randomizedDeviation;

                if (useLocalPosition)
                {
                    transform.localPosition = pos;
                } else
                {
                    transform.position = pos;
                }

                yield return 0;

                // The final pose is written and shown for one frame before the loop ends.
                if (normalizedTime >= 1) break;
            }

            if (DestroyAfterFinish)
            {
                Destroy(gameObject);
            }
        }
    
    }
}

/*
 * Moves an object from its current position to a target along a curved path, then destroys it.
 * Fire records the start, target, distance, unit direction and the perpendicular to that
 * direction, then starts a coroutine. Each frame the coroutine places the object at distanceCurve
 * of the elapsed time times the distance along the direction, shifts it sideways by deviationCurve
 * of normalized time, and optionally scales it by scaleCurve. Once the elapsed time passes the
 * last distance key's time, it snaps to the target, invokes onFinish and destroys the game object.
 */
using System;
using System.Collections;
using Brivabex;
using UnityEngine;

namespace Idle.Ui
{
    public class CustomParticle : MonoGod
    {
        /// <summary>
        /// Must be set before Fire(Action), which reads its position.
        /// </summary>
        [NonSerialized] public Transform DestinationTransform;

        [SerializeField] private AnimationCurve distanceCurve;
        [SerializeField] private AnimationCurve deviationCurve;
        [SerializeField] private AnimationCurve scaleCurve;
        [SerializeField] private bool useScaleCurve;

        private Action onFinish;

        private Vector3 startPosition;
        private Vector3 dstPosition;

        private Vector3 normDir;
        private Vector3 normNormDir;

        private float distance;

        public void Fire(Action onFinish)
        {
            this.onFinish += onFinish;
            var dstPosition = DestinationTransform.position;
            dstPosition.z = 0;
            Fire(dstPosition);
        }

        public void Fire(Vector3 dstPosition)
        {
            startPosition = transform.position;

            this.dstPosition = dstPosition;

            distance = (dstPosition - startPosition).magnitude;
            normDir = (dstPosition - startPosition).normalized;

            // Rotates the direction 90 degrees counterclockwise in the XY plane; for example
            // (1,0,0) gives (0,1,0), so a positive deviation pushes the path to the left of
            // travel.
            normNormDir = new Vector3(-normDir.y, normDir.x, 0);

            StartCoroutine(MoveCoroutine());
        }

        private IEnumerator MoveCoroutine()
        {
            var startTime = Time.time;
            // The duration is the time of distanceCurve's last key, so the curve needs at least
            // one key; for example, a last key at 0.8 makes normalized time run from 0 to 1 over
            // 0.8 seconds.
            var maxTime = distanceCurve.keys[distanceCurve.length - 1].time;

            while (true)
            {
                var time = Time.time - startTime;

                ApplyPosition(time);
                ApplyDeviation(time / maxTime);

                if (useScaleCurve)
                {
                    ApplyScale(time / maxTime);
                }

                // Position and deviation were already applied for this frame, so the final frame
                // overwrites them with the exact target, while the scale keeps its last evaluated
                // value.
                if (time > maxTime)
                {
                    transform.position = dstPosition;
                    break;
                }

                FixPosZ();
                yield return null;
            }

            if (onFinish != null)
            {
                onFinish();
            }

            Destroy(gameObject);
        }

        private void ApplyPosition(float time)
        {
            var currentDistanceCoef = GetCurrentDistanceCoef(time);
            // A curve value of 0 leaves the object at the start and 1 puts it at the target, so
            // the object reaches the target only when the curve value reaches 1.
            transform.position = startPosition + normDir * currentDistanceCoef * distance;
        }

        private void FixPosZ()
        {
            // Only RectTransforms get their anchored z reset, which keeps UI particles in the
            // canvas plane.
            if (transform as RectTransform != null)
            {
                var anchoredPosition3D = (transform as RectTransform).anchoredPosition3D;
                anchoredPosition3D.z = 0;

                (transform as RectTransform).anchoredPosition3D = anchoredPosition3D;
            }
        }

        private void ApplyDeviation(float currentTimeCoef)
        {
            var deviation = deviationCurve.Evaluate(currentTimeCoef);
            Debug.Log("DEVIATION " + deviation);
            transform.position += normNormDir * deviation;
        }

        private void ApplyScale(float currentTimeCoef)
        {
            var scale = scaleCurve.Evaluate(currentTimeCoef);
            transform.localScale = new Vector3(scale, scale, 1);
        }

        private float GetCurrentDistanceCoef(float currentTime)
        {
            return distanceCurve.Evaluate(currentTime);
        }
    }
}

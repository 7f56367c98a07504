/*
 * Scales a target transform over time by multiplying its remembered original scale by three
 * per-axis curves, then restores that scale when playback ends or the component is destroyed.
 * Assigning TargetTransform records the transform's current localScale as the original, so the
 * target must be at its resting scale when assigned.
 */
using System.Collections;
using UnityEngine;

namespace Brivabex
{
    [ExecuteInEditMode]
    public class RelativeScaleAnimation : MonoGod
    {
        public bool DestroyAfterFinish;

        [SerializeField]
        AnimationCurve curveX;

        [SerializeField]
        AnimationCurve curveY;

        [SerializeField]
        AnimationCurve curveZ;

        [SerializeField]
        Transform targetTransform;
        Vector3 originalScale;
        
        public Transform TargetTransform
        {
            get { return targetTransform; }
            set
            {
                targetTransform = value;
                originalScale = targetTransform.localScale;
            }
        }

        protected override void AwakeMe()
        {
            if (targetTransform != null)
            {
                // Reassigning through the property captures the original scale of a target set in
                // the inspector.
                TargetTransform = targetTransform;
            }
        }

        public IEnumerator Play()
        {
            var startTime = Time.time;
            float time = 0;
            while(true)
            {
                time = Time.time - startTime;
                SetScaleInTime(time);

                // Playback ends once time passes the last key of every curve, so each curve needs
                // at least one key.
                if(time > curveX.keys[curveX.length-1].time && 
                    time > curveY.keys[curveY.length - 1].time &&
                    time > curveZ.keys[curveZ.length - 1].time)
                {
                    break;
                }

                yield return 0;
            }

            // Restored even though the last frame applied the curves' end values.
            TargetTransform.localScale = originalScale;
            
            if (DestroyAfterFinish)
            {
                Destroy(gameObject);
            }
        }

        float SetScaleInTime(float time)
        {
            Vector3 scale;
            scale.x = curveX.Evaluate(time);
            scale.y = curveY.Evaluate(time);
            scale.z = curveZ.Evaluate(time);
            // Example: original scale (2,2,1) with curve values (1.5, 0.5, 1) gives (3, 1, 1).
            TargetTransform.localScale = new Vector3(
                originalScale.x * scale.x,
                originalScale.y * scale.y,
                originalScale.z * scale.z);
            return time;
        }

        protected override void DestroyMe()
        {
            if (TargetTransform != null)
            {
                TargetTransform.localScale = originalScale;
            }
        }
    }
}

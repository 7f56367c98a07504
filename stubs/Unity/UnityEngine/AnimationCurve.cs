// Stand-in for Unity: a curve of keyframes, evaluated linearly between keys.
using System;
using System.Linq;

namespace UnityEngine
{
    [Serializable]
    public class AnimationCurve
    {
        private Keyframe[] keysValue;

        public AnimationCurve()
        {
            keysValue = new Keyframe[0];
        }

        public AnimationCurve(params Keyframe[] keys)
        {
            this.keys = keys;
        }

        public Keyframe[] keys
        {
            get { return (Keyframe[])keysValue.Clone(); }
            set { keysValue = (value ?? new Keyframe[0]).OrderBy(k => k.time).ToArray(); }
        }

        public int length
        {
            get { return keysValue.Length; }
        }

        public float Evaluate(float time)
        {
            if (keysValue.Length == 0)
            {
                return 0f;
            }

            var first = keysValue[0];
            var last = keysValue[keysValue.Length - 1];
            if (time <= first.time)
            {
                return first.value;
            }

            if (time >= last.time)
            {
                return last.value;
            }

            for (int i = 1; i < keysValue.Length; i++)
            {
                var right = keysValue[i];
                if (time <= right.time)
                {
                    var left = keysValue[i - 1];
                    float span = right.time - left.time;
                    float t = span > 0f ? (time - left.time) / span : 1f;
                    // Interpolates linearly and ignores key tangents, unlike Unity, which
                    // evaluates a Hermite curve using them.
                    return left.value + (right.value - left.value) * t;
                }
            }

            return last.value;
        }
    }
}

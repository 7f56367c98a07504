// Stand-in for Unity: the transform of a UI object, with a size around a centred pivot.
namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
        private const float Pivot = 0.5f;
        private Vector2 sizeDeltaValue = new Vector2(100f, 100f);

        internal RectTransform()
        {
        }

        public Vector2 sizeDelta
        {
            get { return sizeDeltaValue; }
            set { sizeDeltaValue = value; }
        }

        public Vector3 anchoredPosition3D
        {
            get { return localPosition; }
            set { localPosition = value; }
        }

        /// <summary>
        /// Uses a fixed centred pivot and no anchors, unlike Unity, where offsets are measured from
        /// the anchor corners.
        /// </summary>
        public Vector2 offsetMin
        {
            get
            {
                var p = localPosition;
                return new Vector2(p.x - sizeDeltaValue.x * Pivot, p.y - sizeDeltaValue.y * Pivot);
            }
            set
            {
                var max = offsetMax;
                SetCorners(value, max);
            }
        }

        public Vector2 offsetMax
        {
            get
            {
                var p = localPosition;
                return new Vector2(p.x + sizeDeltaValue.x * (1f - Pivot), p.y + sizeDeltaValue.y * (1f - Pivot));
            }
            set
            {
                var min = offsetMin;
                SetCorners(min, value);
            }
        }

        private void SetCorners(Vector2 min, Vector2 max)
        {
            sizeDeltaValue = new Vector2(max.x - min.x, max.y - min.y);
            var p = localPosition;
            localPosition = new Vector3(min.x + sizeDeltaValue.x * Pivot, min.y + sizeDeltaValue.y * Pivot, p.z);
        }
    }
}

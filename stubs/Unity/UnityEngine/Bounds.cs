// Stand-in for Unity: an axis-aligned box.
namespace UnityEngine
{
    public struct Bounds
    {
        private Vector3 centerValue;
        private Vector3 extentsValue;

        public Bounds(Vector3 center, Vector3 size)
        {
            centerValue = center;
            extentsValue = size * 0.5f;
        }

        public Vector3 min
        {
            get { return centerValue - extentsValue; }
        }

        public Vector3 max
        {
            get { return centerValue + extentsValue; }
        }
    }
}

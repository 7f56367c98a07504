// Stand-in for Unity: one finger on the screen, and its phases.
namespace UnityEngine
{
    public struct Touch
    {
        internal Touch(int fingerId, Vector2 position, TouchPhase phase)
        {
            this.fingerId = fingerId;
            this.position = position;
            this.phase = phase;
        }

        public int fingerId { get; }

        public Vector2 position { get; }

        public TouchPhase phase { get; }
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }
}

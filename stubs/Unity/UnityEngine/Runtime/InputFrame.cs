// Stand-in for Unity: the state of touch and mouse during one frame.
namespace UnityEngine
{
    internal sealed class InputFrame
    {
        internal Touch[] touches = new Touch[0];
        internal Vector3 mousePosition;
        internal bool mouseDown;
        internal bool mouseUp;
        internal bool mouseHeld;
        internal GameObject downTarget;
        internal GameObject upTarget;
    }
}

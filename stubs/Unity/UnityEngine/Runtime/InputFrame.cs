// Stand-in for Unity: the state of touch and mouse during one frame.
namespace UnityEngine
{
    internal sealed class InputFrame
    {
        internal Touch[] touches = new Touch[0];
        internal Vector3 mousePosition;
        internal bool mouseUp;
        internal GameObject downTarget;
        internal GameObject upTarget;
    }
}

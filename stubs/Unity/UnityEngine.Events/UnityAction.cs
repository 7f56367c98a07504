// Stand-in for Unity: the callbacks UnityEvents call.
namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);
}

// Stand-in for Unity: what a suspended coroutine waits for.
namespace UnityEngine
{
    internal enum CoroutineWait
    {
        NextFrame,
        Seconds,
        Coroutine,
        Operation
    }
}

// Stand-in for Unity: a running coroutine, with its stack of nested routines and what it waits for.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly List<IEnumerator> stack = new List<IEnumerator>();
        internal bool finished;
        internal CoroutineWait wait;
        internal float resumeTime;
        internal Coroutine awaited;
        internal AsyncOperation operation;
        internal int yieldFrame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Add(routine);
        }
    }
}

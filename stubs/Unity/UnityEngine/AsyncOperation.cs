// Stand-in for Unity: an operation a coroutine can wait for until it is done.
using System;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        private readonly Func<bool> done;

        internal AsyncOperation(Func<bool> done)
        {
            this.done = done;
        }

        public bool isDone
        {
            get { return done(); }
        }
    }
}

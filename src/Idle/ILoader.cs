/*
 * Coroutine loader that reports a typed result with a string, or an error code and message.
 */
using System;
using System.Collections;

namespace Idle
{
    public interface ILoader
    {
        IEnumerator Load<T>(Action<T, string> onFinished, Action<long, string> onError);
    }
}

// Stand-in for Unity: the coroutine scheduler.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class Coroutines
    {
        private static readonly List<Coroutine> Running = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
            {
                Debug.LogError("Coroutine couldn't be started because the routine is null.");
                return null;
            }

            if (owner.destroyed || owner.gameObjectValue.isTemplate || !owner.gameObjectValue.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }

            var coroutine = new Coroutine(owner, routine);
            Running.Add(coroutine);
            Advance(coroutine);
            return coroutine;
        }

        internal static void Stop(MonoBehaviour owner, Coroutine coroutine)
        {
            if (coroutine != null && coroutine.owner == owner)
            {
                End(coroutine, false);
            }
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (var coroutine in Running.ToArray())
            {
                if (coroutine.owner == (object)owner)
                {
                    End(coroutine, false);
                }
            }
        }

        internal static void Tick()
        {
            foreach (var coroutine in Running.ToArray())
            {
                if (coroutine.finished)
                {
                    continue;
                }

                var owner = coroutine.owner;
                if (owner.destroyed || !owner.gameObjectValue.activeInHierarchy)
                {
                    End(coroutine, false);
                    continue;
                }

                if (coroutine.yieldFrame >= Time.frameCount || !Ready(coroutine))
                {
                    continue;
                }

                Advance(coroutine);
            }
        }

        internal static void Reset()
        {
            foreach (var coroutine in Running)
            {
                coroutine.finished = true;
            }

            Running.Clear();
        }

        private static bool Ready(Coroutine coroutine)
        {
            switch (coroutine.wait)
            {
                case CoroutineWait.Seconds:
                    return Time.time >= coroutine.resumeTime;
                case CoroutineWait.Coroutine:
                    return coroutine.awaited.finished;
                case CoroutineWait.Operation:
                    return coroutine.operation.isDone;
                default:
                    return true;
            }
        }

        private static void Advance(Coroutine coroutine)
        {
            while (!coroutine.finished)
            {
                var top = coroutine.stack[coroutine.stack.Count - 1];
                bool moved;
                object current;
                try
                {
                    moved = top.MoveNext();
                    current = moved ? top.Current : null;
                }
                catch (Exception exception)
                {
                    Debug.LogException(exception);
                    End(coroutine, true);
                    return;
                }

                if (coroutine.finished)
                {
                    return;
                }

                if (!moved)
                {
                    coroutine.stack.RemoveAt(coroutine.stack.Count - 1);
                    if (coroutine.stack.Count == 0)
                    {
                        End(coroutine, true);
                        return;
                    }

                    continue;
                }

                if (current is IEnumerator nested)
                {
                    coroutine.stack.Add(nested);
                    continue;
                }

                if (current is Coroutine other)
                {
                    if (other.finished)
                    {
                        continue;
                    }

                    coroutine.wait = CoroutineWait.Coroutine;
                    coroutine.awaited = other;
                }
                else if (current is WaitForSeconds seconds)
                {
                    coroutine.wait = CoroutineWait.Seconds;
                    coroutine.resumeTime = Time.time + seconds.seconds;
                }
                else if (current is AsyncOperation operation)
                {
                    coroutine.wait = CoroutineWait.Operation;
                    coroutine.operation = operation;
                }
                else
                {
                    // Any value not matched above resumes on a later frame's Tick. Unity resumes
                    // WaitForEndOfFrame late in the same frame and WaitForFixedUpdate after the
                    // next physics step, so those two yields behave differently here.
                    coroutine.wait = CoroutineWait.NextFrame;
                }

                coroutine.yieldFrame = Time.frameCount;
                return;
            }
        }

        private static void End(Coroutine coroutine, bool resumeWaiters)
        {
            if (coroutine.finished)
            {
                return;
            }

            coroutine.finished = true;
            Running.Remove(coroutine);
            if (!resumeWaiters)
            {
                return;
            }

            foreach (var waiter in Running.ToArray())
            {
                if (waiter.finished || waiter.wait != CoroutineWait.Coroutine || waiter.awaited != coroutine)
                {
                    continue;
                }

                if (waiter.owner.destroyed || !waiter.owner.gameObjectValue.activeInHierarchy)
                {
                    End(waiter, false);
                }
                else
                {
                    Advance(waiter);
                }
            }
        }
    }
}

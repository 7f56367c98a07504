/*
 * Assertion helper that logs through Unity instead of throwing: a false condition logs an error,
 * or a warning when isError is false, and execution continues either way.
 */
using UnityEngine;

namespace Brivabex.Sl
{
    public class LogService
    {
        public void Assert(bool condition, string message)
        {
            if (!condition)
            {
                Debug.LogError("Assert failed: " + message);
            }
        }

        public void Assert(bool condition, string message, bool isError)
        {
            if (!condition)
            {
                if (isError)
                {
                    Debug.LogError("Assert failed: " + message);
                }
                else
                {
                    Debug.LogWarning("Assert failed: " + message);
                }
            }
        }
    }
}

/*
 * Immutable pair of two Vector3 values named Key and Value.
 */
using UnityEngine;

namespace Brivabex
{
    public struct Vector3Pair
    {
        public readonly Vector3 Key;
        public readonly Vector3 Value;

        public Vector3Pair(Vector3 key, Vector3 value)
        {
            Key = key;
            Value = value;
        }
    }
}

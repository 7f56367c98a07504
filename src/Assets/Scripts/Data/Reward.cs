/*
 * Empty serializable data class with no fields or behavior of its own.
 */
using System;

namespace Idle.Data
{
    [Serializable]
    public class Reward
    {
    }
}

/*
 * Serializable data holder with one public long field, IdleStartTime.
 */
using System;

namespace Idle.User
{
    [Serializable]
    public class IdleInfo
    {
        public long IdleStartTime;
    }
}

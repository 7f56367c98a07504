/*
 * Runs a callback once after a delay in seconds.
 */
using System;

namespace Brivabex
{
    public interface IScheduler
    {
        void ScheduleAfterTime(float seconds, Action action);
    }
}

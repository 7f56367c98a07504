/*
 * Implements IScheduler with a coroutine on this service object that waits the given seconds, then
 * calls the action.
 */
using System;
using System.Collections;
using Brivabex.Sl;
using UnityEngine;

namespace Brivabex
{
    public class Scheduler : Service, IScheduler
    {
        public void ScheduleAfterTime(float seconds, Action action)
        {
            StartCoroutine(RunAfterTime(seconds, action));
        }

        private IEnumerator RunAfterTime(float seconds, Action action)
        {
            // Uses scaled game time; destroying or deactivating the object drops pending actions.
            yield return new WaitForSeconds(seconds);
            action();
        }
    }
}

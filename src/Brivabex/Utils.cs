using System;
using System.Collections;
using UnityEngine;

namespace Brivabex
{
    public static class Utils
    {
        public static IEnumerator Iterate(double from, double to, float time, Action<double> onChanged)
        {
            var startTime = Time.time;
            var dir = to - from;

            while (true)
            {
                var timeFraction = Mathf.Min(1, (Time.time - startTime) / time);
                onChanged(from + dir * timeFraction);

                if (timeFraction >= 1) break;

                yield return 0;
            }
        }
    }
}

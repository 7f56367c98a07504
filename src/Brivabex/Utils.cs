/*
 * Adapts VisualUtils.Iterate to doubles by casting the range to float, so large values lose
 * precision.
 */
using System;
using System.Collections;

namespace Brivabex
{
    public static class Utils
    {
        public static IEnumerator Iterate(double from, double to, float time, Action<double> onChanged)
        {
            return VisualUtils.Iterate((float)from, (float)to, time, value => onChanged(value));
        }
    }
}

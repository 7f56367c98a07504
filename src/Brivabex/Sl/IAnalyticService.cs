/*
 * Tracks a named event with a parameter map.
 */
using System.Collections.Generic;

namespace Brivabex.Sl
{
    public interface IAnalyticService
    {
        void Track(string name, Dictionary<string, object> parameters);
    }
}

/*
 * Contract for a service that takes on/off experiment flags and reports whether one is active.
 */
using System.Collections.Generic;

namespace Brivabex.Sl
{
    public interface IExperimentService
    {
        void Init(Dictionary<string, bool> experiments);
        bool IsExperimentActive(string experiment);
    }
}

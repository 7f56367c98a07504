/*
 * Answers whether a named experiment is on, from a flag map given to Init; unknown names count as
 * off.
 */
using System.Collections.Generic;

namespace Brivabex.Sl
{
    public class ExperimentService : Service, IExperimentService
    {
        private Dictionary<string, bool> experiments = new Dictionary<string, bool>();

        public void Init(Dictionary<string, bool> experiments)
        {
            // Keeps the caller's dictionary reference, so later changes to it are seen.
            this.experiments = experiments;
        }

        public bool IsExperimentActive(string experiment)
        {
            return experiments.TryGetValue(experiment, out var active) && active;
        }
    }
}

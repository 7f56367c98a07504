/*
 * Artifact tuning data: an id, lists of swipe counts and multipliers, and a duration.
 */
using System.Collections.Generic;

namespace Idle.Data
{
    public class ArtifactDefinition
    {
        public string Id;
        public List<int> SwipesCountList;
        public List<float> MultiplierList;
        public float Duration;
    }
}

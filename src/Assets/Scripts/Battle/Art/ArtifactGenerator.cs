/*
 * Places reward entries on arrow slider segments while a unit's artifact is being collected: one
 * artifact reward per Generate call, plus at most one timed resource reward pending at a time. The
 * resourceGenerated flag links the paths: Generate sets it, and either a hit on the resource
 * segment or its time-over callback clears it, so a later Generate(true) can place another.
 */
using Idle.Data;

namespace Idle.Battle.Art
{
    public class ArtifactGenerator : RewardGeneratorBase
    {
        private readonly string artifactId;
        private readonly BattleContext context;
        private bool resourceGenerated;

        public ArtifactGenerator(ArrowModeDefinition settings, BattleContext context, string artifactId) : base(settings)
        {
            this.artifactId = artifactId;
            this.context = context;
        }

        public override void Start()
        {
            // The opening placement never includes a resource reward.
            Generate(false);
        }

        public override void SegmentHit(int segmentIndex)
        {
            var reward = segmentsRewards[segmentIndex];
            if (reward != null)
            {
                PickReward(segmentIndex);
                CallRewardHit(segmentIndex, reward);
                // Clearing the flag lets the next Generate(true) place a new resource reward.
                if (reward.Name == "ResourceArrowReward")
                {
                    resourceGenerated = false;
                }
            }
            else
            {
                CallRewardMiss(segmentIndex);
            }
        }

        public void Generate(bool generateResource)
        {
            var segment = FindRandomSegmentForReward(lastOccupiedSegment);
            GenerateReward(segment, new ArrowReward("Artifact", artifactId, 1, -1, null));

            if (generateResource && context.Battle.CurrentFight().UseResourcesInSlider && !resourceGenerated)
            {
                var resIndex = FindRandomSegmentForReward(-1);
                // Uses only the first entry of ResourceRewardList, and passes ResourceTimeOver
                // along with ResourceDuration.
                GenerateReward(resIndex, new ArrowReward("ResourceArrowReward", settings.ResourceRewardList[0], settings.ResourceAmount, settings.ResourceDuration, ResourceTimeOver));
                resourceGenerated = true;
            }

        }

        private void ResourceTimeOver(ArrowReward reward)
        {
            resourceGenerated = false;
            RemoveReward(segmentsRewards.IndexOf(reward));
        }
    }
}

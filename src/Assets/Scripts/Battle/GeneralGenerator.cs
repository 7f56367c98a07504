/*
 * Places rewards on arrow-mode segments and reacts to hits on them. Start seeds one Attack reward.
 * SegmentHit reports a hit or a miss and restocks the reward that was taken. UpdateMe counts down
 * two timers that spawn a coin reward and a resource reward. The goldGenerated and
 * resourceGenerated flags allow only one of each to be out at a time. A flag and its timer are
 * restarted when that reward is hit or when its duration runs out through GoldTimeOver or
 * ResourceTimeOver. A static flag, cleared on ApplicationReset, puts the first Attack after launch
 * or reset on segment 2.
 */
using System;
using System.Collections.Generic;
using Idle.Data;
using Idle.User;

namespace Idle.Battle {
    public class GeneralGenerator : RewardGeneratorBase {
        float goldRespawnTimer;
        float resourceRespawnTimer;

        bool goldGenerated;
        bool resourceGenerated;

        readonly Random randomGenerator;
        readonly BattleContext context;

        /// <summary>
        /// Static, so it is shared by every generator: only the first Start after launch or reset
        /// uses the fixed segment.
        /// </summary>
        static bool FirstAttackGenerated;

        public GeneralGenerator(ArrowModeDefinition settings, BattleContext context)
            : base(settings) {
            this.randomGenerator = new Random();
            this.context = context;

            // Removing before adding keeps a single subscription of the static handler, however
            // many generators are constructed.
            Root.Instance.ApplicationReset -= HandleReset;
            Root.Instance.ApplicationReset += HandleReset;
        }

        public override void Start() {
            // The first call uses segment 2. Later calls pick a random segment, passing -1 just as
            // the coin and resource spawns do.
            var index = GeneralGenerator.FirstAttackGenerated ? FindRandomSegmentForReward(-1) : 2;
            GenerateReward(index, new ArrowReward("Attack", "Attack", 1, -1));
            GeneralGenerator.FirstAttackGenerated = true;
            // Both timers start full, so the first coin and resource appear only after a whole
            // respawn period.
            goldRespawnTimer = settings.GoldRespawn;
            resourceRespawnTimer = settings.ResourceRespawn;
        }

        public override void SegmentHit(int segmentIndex) {
            var reward = segmentsRewards [segmentIndex];
            if(reward != null) {
                CallRewardHit(segmentIndex, segmentsRewards [segmentIndex]);
                PickReward(segmentIndex);

                // An Attack is replaced at once, passing the hit segment to the search instead of
                // -1. Coin and resource rewards only restart their timers here.
                if(reward.Name == "Attack") {
                    // Generate another attack
                    GenerateReward(FindRandomSegmentForReward(segmentIndex), reward);
                } else if(reward.Name == "CoinArrowReward") {
                    goldRespawnTimer = settings.GoldRespawn;
                    goldGenerated = false;
                } else if(reward.Name == "ResourceArrowReward") {
                    resourceRespawnTimer = settings.ResourceRespawn;
                    resourceGenerated = false;
                }
            } else {
                CallRewardMiss(segmentIndex);
            }
        }

        public override void UpdateMe(float dt) {
            goldRespawnTimer -= dt;
            // The timer keeps running below zero while a coin is out, and only the flag blocks a
            // second one. No coin ever spawns in a fight whose reward has no gold.
            if(!goldGenerated && goldRespawnTimer < 0 && context.Battle.CurrentFight().Reward.Gold > 0) {
                GenerateReward(FindRandomSegmentForReward(-1),
                               new ArrowReward("CoinArrowReward",
                                               "CoinArrowReward",
                                               settings.GoldAmount,
                                               settings.GoldDuration,
                                               GoldTimeOver));

                goldGenerated = true;
            }

            resourceRespawnTimer -= dt;
            // Resource rewards spawn only in fights that use resources in the slider, with the
            // same flag-and-timer gating as gold.
            if(!resourceGenerated && resourceRespawnTimer < 0 && context.Battle.CurrentFight().UseResourcesInSlider) {
                GenerateReward(FindRandomSegmentForReward(-1),
                               new ArrowReward("ResourceArrowReward",
                                               GetRandomAvailableResource(),
                                               settings.ResourceAmount,
                                               settings.ResourceDuration,
                                               ResourceTimeOver));
                resourceGenerated = true;
            }
        }

        string GetRandomAvailableResource() {
            // Copies the settings list so removal leaves it unchanged. It then keeps only names
            // that at least one team unit has a positive initial cost for. For example, from wood
            // and stone, if only stone is ever a unit cost, stone is always picked.
            var availableResources = new List<string>(settings.ResourceRewardList);
            availableResources
                .RemoveAll(x => context.Player.Team.Units.Exists(y => y.Definition.InitialResourceCost.Get(x) > 0) == false);
            return availableResources.GetRandomElement();
        }

        void ResourceTimeOver(ArrowReward reward) {
            resourceGenerated = false;
            resourceRespawnTimer = settings.ResourceRespawn;
            // The expired reward is located by reference to find the segment to clear.
            RemoveReward(segmentsRewards.IndexOf(reward));
        }

        void GoldTimeOver(ArrowReward reward) {
            goldGenerated = false;
            goldRespawnTimer = settings.GoldRespawn;
            RemoveReward(segmentsRewards.IndexOf(reward));
        }

        private static void HandleReset() {
            FirstAttackGenerated = false;
        }
    }
}

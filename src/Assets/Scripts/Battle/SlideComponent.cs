/*
 * Connects the scene's Arrow to a reward generator for sliding input. The constructor finds the
 * Arrow, builds a GeneralGenerator, wires it in and starts it. Generator events drive the arrow's
 * visuals and the battle's actions, while arrow charges go back to the generator's SegmentHit.
 * Hits on Attack rewards count consecutive perfect swipes, and a miss resets that count.
 */
using System;
using Idle.Battle.Modes;
using Idle.Data;
using Idle.User;
using UnityEngine;
namespace Idle.Battle.Modes {
    public class SlideComponent {
        public event Action<ArrowReward> RewardHit;

        readonly BattleContext context;
        readonly Arrow arrow;
        RewardGeneratorBase rewardGenerator;
        int perfectSwipesCounter;

        public SlideComponent(BattleContext context, ArrowModeDefinition settings) {
            this.context = context;

            arrow = UnityEngine.Object.FindObjectOfType<Arrow>();
            var generator = new GeneralGenerator(settings, context);
            SetRewardGenerator(generator, settings);
            generator.Start();
        }

        /// <summary>
        /// Clear runs while the arrow is still subscribed to the old generator, so its rewards are
        /// removed visually. Unhooking Charged then stops the old generator from receiving segment
        /// hits.
        /// </summary>
        public void SetRewardGenerator(RewardGeneratorBase generator, ArrowModeDefinition settings) {
            arrow.Init(settings);
            if(rewardGenerator != null) {
                rewardGenerator.Clear();
                arrow.Charged -= rewardGenerator.SegmentHit;
            }
            rewardGenerator = generator;
            rewardGenerator.RewardGenerated += arrow.AddReward;
            rewardGenerator.RewardPicked += arrow.PickReward;
            rewardGenerator.RewardRemoved += arrow.RemoveReward;
            rewardGenerator.RewardHit += HandleRewardHit;
            rewardGenerator.RewardMiss += HandleRewardMiss;
            arrow.Charged += rewardGenerator.SegmentHit;
        }

        /// <summary>
        /// Each frame the arrow updates before the generator.
        /// </summary>
        public void Update(float dt) {
            arrow.UpdateMe(dt);
            rewardGenerator.UpdateMe(dt);
        }

        public void HandleRewardCounterChanged(ArrowReward reward, int counter, int total) {
            arrow.UpdateRewardCounter(reward, counter, total);
        }

        private void HandleRewardMiss(int segmentIndex) {
            perfectSwipesCounter = 0;
            context.Battle.Miss();
        }

        /// <summary>
        /// Example: three Attack hits in a row call ManualAttack(1), (2) and (3); after a miss the
        /// next hit passes 1 again.
        /// </summary>
        private void HandleRewardHit(int segmentIndex, ArrowReward reward) {
            if(RewardHit != null) {
                RewardHit(reward);
            }
            if(reward.Name == "CoinArrowReward") {
                context.Battle.CoinsFromSlidingHit();
            } else if(reward.Name == "ResourceArrowReward") {
                context.Battle.ResourceFromSlidingHit(reward.Type, reward.Count);
            } else if(reward.Name == "Attack") {
                ++perfectSwipesCounter;
                context.Battle.ManualAttack(perfectSwipesCounter);
            }
        }
    }
}

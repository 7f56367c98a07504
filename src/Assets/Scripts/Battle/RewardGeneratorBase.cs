/*
 * Base for generators that place ArrowRewards onto arrow segments. segmentsRewards holds one slot
 * per entry of SegmentsLengthList, with null meaning the slot is free. Subclasses fill and clear
 * slots through GenerateReward, PickReward and RemoveReward; each asserts the slot's current state
 * and raises the matching event. Start, SegmentHit and the optional UpdateMe are called from
 * outside.
 */
using System;
using System.Collections.Generic;

namespace Idle.Battle {
    public abstract class RewardGeneratorBase {
        public event Action<int, ArrowReward> RewardGenerated;
        public event Action<int, ArrowReward> RewardHit;
        public event Action<int> RewardMiss;
        public event Action<int> RewardPicked;
        public event Action<int> RewardRemoved;

        protected readonly List<ArrowReward> segmentsRewards;
        protected readonly Data.ArrowModeDefinition settings;
        /// <summary>
        /// Index of the most recently filled slot, or -1 before any reward exists.
        /// </summary>
        protected int lastOccupiedSegment;

        public RewardGeneratorBase(Data.ArrowModeDefinition settings) {
            lastOccupiedSegment = -1;
            this.settings = settings;
            // Pre-filled with nulls, because capacity alone creates no elements and slots are
            // accessed by index.
            segmentsRewards = new List<ArrowReward>(settings.SegmentsLengthList.Count);
            for (int i = 0; i < settings.SegmentsLengthList.Count; i++) {
                segmentsRewards.Add(null);
            }
        }

        /// <summary>
        /// Raises RewardRemoved for each occupied slot, leaving every slot empty.
        /// </summary>
        public void Clear() {
            for (int i = 0; i < segmentsRewards.Count; i++) {
                if(segmentsRewards [i] != null) {
                    RemoveReward(i);
                }
            }
        }

        public abstract void Start();
        public abstract void SegmentHit(int segmentIndex);
        public virtual void UpdateMe(float dt) {
        }

        /// <summary>
        /// Unlike the methods below, these raise their events without a null check, so a handler
        /// must be attached first.
        /// </summary>
        protected void CallRewardHit(int index, ArrowReward reward) {
            RewardHit(index, reward);
        }

        protected void CallRewardMiss(int index) {
            RewardMiss(index);
        }

        /// <summary>
        /// Raises RewardPicked, not RewardRemoved, and leaves the slot unchanged.
        /// </summary>
        protected void CallRemoveReward(int index) {
            RewardPicked(index);
        }

        protected void GenerateReward(int index, ArrowReward reward) {
            Dbg.Get().Assert(segmentsRewards [index] == null, "There is already reward generated in segment " + index);
            lastOccupiedSegment = index;
            segmentsRewards [index] = reward;
            if(RewardGenerated != null) {
                RewardGenerated(index, reward);
            }
        }

        protected void PickReward(int index) {
            Dbg.Get().Assert(segmentsRewards [index] != null, "No reward to remove at index " + index);
            segmentsRewards [index] = null;
            if(RewardPicked != null) {
                RewardPicked(index);
            }
        }

        protected void RemoveReward(int index) {
            Dbg.Get().Assert(segmentsRewards [index] != null, "No reward to remove at index " + index);
            segmentsRewards [index] = null;
            if(RewardRemoved != null) {
                RewardRemoved(index);
            }
        }

        /// <summary>
        /// Candidates are empty slots other than lastSegmentIndex. Example: with 4 segments, slot 1
        /// filled and last = 2, the choice is between 0 and 3.
        /// </summary>
        protected int FindRandomSegmentForReward(int lastSegmentIndex) {
            List<int> freeSegments = new List<int>();
            for (int i = 0; i < settings.SegmentsLengthList.Count; i++) {
                freeSegments.Add(i);
            }
            freeSegments.RemoveAll(x => segmentsRewards [x] != null);
            freeSegments.Remove(lastSegmentIndex);
            return freeSegments.GetRandomElement();
        }
    }
}

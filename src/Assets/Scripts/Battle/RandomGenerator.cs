/*
 * Static random helpers that all draw from one shared System.Random.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Idle.Battle {
    public static class RandomGenerator {
        static Random rnd = new Random();

        /// <summary>
        /// max is exclusive: (0, 3) yields 0, 1 or 2.
        /// </summary>
        public static int RandomBetween(int min, int max) {
            return rnd.Next(min, max);
        }

        public static float RandomBetween(float min, float max) {
            var chance = rnd.NextDouble();
            return (float)chance * (max - min) + min;
        }

        /// <summary>
        /// Weighted pick. For [1, 3] the sum is 4 and the roll falls in 0..3: a roll of 0 gives
        /// index 0, and 1 to 3 give index 1. All-zero weights give a sum of 0, a roll of 0, and so
        /// -1.
        /// </summary>
        public static int RandomIndexFromProbabilities(List<int> probabilities) {
            Dbg.Get().Assert(probabilities.Count > 0, "Probabilites list cant be empty!");
            int chanceCounter = 0;
            int randomNumber = rnd.Next(0, probabilities.Sum());
            for (int i = 0; i < probabilities.Count; i++) {
                chanceCounter += probabilities[i];
                if(randomNumber < chanceCounter)
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// Expects [min, max] and includes both ends: [2, 5] yields 2 to 5.
        /// </summary>
        public static int GetRandomNumberBetweenInclusive(List<int> range) {
            return rnd.Next(range[0], range[1] + 1);
        }
    }
}

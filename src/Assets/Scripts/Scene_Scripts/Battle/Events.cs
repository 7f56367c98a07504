/*
 * Holds two event argument types whose values are fixed when constructed.
 */
namespace Idle.Vis
{
    public class Events
    {
        /// <summary>
        /// Carries a current count alongside a total.
        /// </summary>
        public class DummyCountChangedArgs
        {
            public DummyCountChangedArgs(int actualCount, int total)
            {
                ActualCount = actualCount;
                Total = total;
            }

            public int ActualCount { get; private set; }
            public int Total { get; private set; }

        }

        /// <summary>
        /// Carries a single coin amount.
        /// </summary>
        public class CoinsAddedArgs
        {
            public CoinsAddedArgs(int amount)
            {
                Amount = amount;
            }

            public int Amount { get; private set; }
        }
    }
}

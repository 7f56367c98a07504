using System;
using System.Collections.Generic;

namespace Idle.User
{
    /// <summary>
    /// Lists without initializers stay null until assigned. CustomData always starts empty.
    /// </summary>
    [Serializable]
    public class Player
    {
        public Info Info;
        public Progress Progress;
        public Account Account;
        public Team Team;

        public IdleInfo IdleInfo;

        //map of custom data for AB testing or different experiments
        public Dictionary<string, string> CustomData = new Dictionary<string, string>();

        public List<string> UnlockedUnits;

        /// <summary>
        /// Ids of bought general upgrades, checked by Helper requirements.
        /// </summary>
        public List<string> GeneralUpgrades;
    }
}

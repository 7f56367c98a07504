/*
 * Defines the saved form of units and the team. UnitInstance keeps plain persisted fields, while
 * Definition and UpgradesDefinitions are marked NonSerialized. These two are left out of saved
 * data and must be assigned after loading, before GetLevel is used.
 */
using Idle.Data;
using System;
using System.Collections.Generic;

namespace Idle.User
{
    [Serializable]
    public class UnitInstance
    {
        public string Id;
        public int Level;
        public int SubLevel;
        public long Army;
        public ArtifactProgression Artifact;
        public List<string> Upgrades;

        public double HP;
        public long ReviveTime;

        [NonSerialized]
        public UnitDefinition Definition;

        [NonSerialized]
        public List<UnitUpgrade> UpgradesDefinitions;

        public UnitInstance()
        {
        }

        /// <summary>
        /// Looks up the current Level in Definition, so it throws NullReferenceException if
        /// Definition has not been assigned.
        /// </summary>
        public UnitLevel GetLevel()
        {
            return this.Definition.GetLevel(this.Level);
        }
    }

    [Serializable]
    public class Team
    {
        public List<UnitInstance> Units;

        public Team()
        {
        }
    }
}

/*
 * Root of the world data: version info, settings, starting resources and team, unit definitions
 * with their upgrade and unlock chains, fights, enemies, elements, artifacts, arrow settings,
 * tutorial, a survey and experiment flags. WorldConverter.Convert fills derived fields in place,
 * and ClientCompatibilityCheck reads WorldInfo.MinClientBuild.
 */
using System.Collections.Generic;
using Idle.Tutorial;

namespace Idle.Data
{
    public class World
    {
        public WorldInfo WorldInfo;
        public Links Links;
        public Settings Settings;
        public Resources InitialResources;
        public List<UnitUnlock> DefaultTeam;
        public Dictionary<string, UnitDefinition> Units;
        public Dictionary<string, List<UnitUpgrade>> UnitsUpgradesChain;
        public List<UnitUnlock> UnitUnlockChain;
        public List<GeneralUpgrade> GeneralUpgrades;
        public List<Fight> Fights;
        public Dictionary<string, EnemyDefinition> Enemies;
        public List<ElementDefinition> Elements;
        public Dictionary<string, ArtifactDefinition> Artifacts;
        public Dictionary<string, ArrowModeDefinition> ArrowSettings;
        public TutorialDefinition Tutorial;
        public Cm.Data.Survey.Survey Survey;
        public Dictionary<string, bool> Experiments;
    }
}

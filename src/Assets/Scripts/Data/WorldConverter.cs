using System.Collections.Generic;
using Idle.Tutorial;
using Idle.User;

namespace Idle.Data
{
    public class WorldConverter : IWorldConverter
    {
        public World Convert(World world)
        {
            world.InitialResources = world.InitialResources ?? new Resources();
            world.DefaultTeam = world.DefaultTeam ?? new List<UnitUnlock>();
            world.Units = world.Units ?? new Dictionary<string, UnitDefinition>();
            world.UnitsUpgradesChain = world.UnitsUpgradesChain ?? new Dictionary<string, List<UnitUpgrade>>();
            world.UnitUnlockChain = world.UnitUnlockChain ?? new List<UnitUnlock>();
            world.GeneralUpgrades = world.GeneralUpgrades ?? new List<GeneralUpgrade>();
            world.Fights = world.Fights ?? new List<Fight>();
            world.Enemies = world.Enemies ?? new Dictionary<string, EnemyDefinition>();
            world.Elements = world.Elements ?? new List<ElementDefinition>();
            world.Artifacts = world.Artifacts ?? new Dictionary<string, ArtifactDefinition>();
            world.ArrowSettings = world.ArrowSettings ?? new Dictionary<string, ArrowModeDefinition>();
            world.Tutorial = world.Tutorial ?? new TutorialDefinition();
            world.Tutorial.Steps = world.Tutorial.Steps ?? new List<TutorialStep>();
            world.Experiments = world.Experiments ?? new Dictionary<string, bool>();

            foreach (var pair in world.Units)
            {
                ConvertUnit(pair.Value);

                if (!world.UnitsUpgradesChain.ContainsKey(pair.Key) || world.UnitsUpgradesChain[pair.Key] == null)
                {
                    world.UnitsUpgradesChain[pair.Key] = new List<UnitUpgrade>();
                }
            }

            foreach (var upgrades in world.UnitsUpgradesChain.Values)
            {
                foreach (var upgrade in upgrades)
                {
                    upgrade.RequiredUpgradesList = upgrade.RequiredUpgradesList ?? new List<string>();
                }
            }

            foreach (var fight in world.Fights)
            {
                fight.Reward = fight.Reward ?? new Resources();
                fight.DummyVisualList = fight.DummyVisualList ?? new List<string>();
                fight.DummyDropRateList = fight.DummyDropRateList ?? new List<int>();
            }

            foreach (var pair in world.Artifacts)
            {
                pair.Value.Id = pair.Key;
                pair.Value.SwipesCountList = pair.Value.SwipesCountList ?? new List<int>();
                pair.Value.MultiplierList = pair.Value.MultiplierList ?? new List<float>();
            }

            foreach (var arrow in world.ArrowSettings.Values)
            {
                arrow.ResourceRewardList = arrow.ResourceRewardList ?? new List<string>();
            }

            foreach (var step in world.Tutorial.Steps)
            {
                step.Commands = step.Commands ?? new List<TutorialCommand>();
                if (step.Trigger != null)
                {
                    step.Trigger.Params = step.Trigger.Params ?? new string[0];
                }

                foreach (var command in step.Commands)
                {
                    command.Params = command.Params ?? new string[0];
                }
            }

            return world;
        }

        private static void ConvertUnit(UnitDefinition unit)
        {
            unit.InitialResourceCost = unit.InitialResourceCost ?? new Resources();
            unit.IncrementalResourceCost = unit.IncrementalResourceCost ?? new Resources();
            unit.Progression = unit.Progression ?? new List<UnitLevel>();

            foreach (var level in unit.Progression)
            {
                level.PercentagesList = level.PercentagesList ?? new List<float>();
                if (level.AbsolutePercentage == null)
                {
                    level.AbsolutePercentage = new List<float>(level.PercentagesList.Count);
                    float sum = 0;
                    foreach (var percentage in level.PercentagesList)
                    {
                        sum += percentage;
                        level.AbsolutePercentage.Add(sum);
                    }
                }
            }
        }
    }
}

/*
 * Tracks, per team unit, how many artifact rewards have been hit and which evolution level the
 * artifact has reached, and drives the slider's artifact generator from that count. One
 * progression is active in currentProgression while the others wait in progressions; activation
 * moves entries between the two so a unit's progression sits in only one place. Each hit advances
 * the count, evolves the artifact when the SwipesCountList threshold is reached, and asks the
 * generator for the next reward. ArtifactCounterChanged reports the hits and the current threshold
 * to the listener Battle attaches.
 */
using System;
using System.Collections.Generic;
using Idle.Data;
using Idle.User;

namespace Idle.Battle.Art
{
    public class ArtifactManager
    {
        /// <summary>
        /// Invoked without a null check, so a listener must be attached before activation, hits or
        /// expiry resets; DeactivateArtifactCollecting drops every listener.
        /// </summary>
        public Action<ArrowReward, int, int> ArtifactCounterChanged;
        private readonly BattleContext context;
        private readonly IBattle battle;
        private ArtifactGenerator generator;

        private ArtifactCollectingProgress currentProgression;

        private bool running;

        List<ArtifactCollectingProgress> progressions;

        public ArtifactManager(BattleContext context, IBattle battle)
        {
            progressions = new List<ArtifactCollectingProgress>();
            currentProgression = null;
            this.context = context;
            this.battle = battle;
        }

        public bool CanActivateArtifactCollecting(string unitId)
        {
            // Activation is refused only when the same unit is already active.
            return currentProgression == null || currentProgression.UnitId != unitId;
        }

        public void ActivateArtifactCollecting(string unitId, ArtifactGenerator generator)
        {
            if (currentProgression != null)
            {
                Dbg.Get().Assert(unitId != currentProgression.UnitId, "Not allowed activation");
                Dbg.Get().Assert(!progressions.Exists(x => x.UnitId == currentProgression.UnitId), "Artifact on unit already saved " + unitId);
                // The outgoing progression is saved before the new one is looked up, so its hits
                // are kept for a later reactivation.
                progressions.Add(currentProgression);
            }

            this.generator = generator;
            currentProgression = progressions.Find(x => x.UnitId == unitId);
            if (currentProgression == null)
            {
                currentProgression = new ArtifactCollectingProgress(unitId);
            }
            else
            {
                // A restored progression leaves the saved list while it is active.
                progressions.Remove(currentProgression);
            }
            var unitInstance = context.Player.Team.Units.Find(x => x.Id == unitId);
            // Evolution is taken from the unit's stored artifact level when it has one, which
            // decides which SwipesCountList threshold applies; hits are left as they were.
            if (unitInstance.Artifact != null)
            {
                currentProgression.Evolution = unitInstance.Artifact.Level;
            }
            running = true;
            generator.Start();

            ArtifactCounterChanged(new ArrowReward("Artifact", currentProgression.UnitId, 1, -1, null), currentProgression.Hits, context.World.Artifacts[currentProgression.UnitId].SwipesCountList[currentProgression.Evolution]);

            battle.Actions.CallUnitArtifactSelected(unitId);
        }

        public void DeactivateArtifactCollecting()
        {
            running = false;
            // Clears all subscribers; Battle removes and re-adds its handler on each activation.
            ArtifactCounterChanged = null;
            if (currentProgression != null)
            {
                Dbg.Get().Assert(!progressions.Exists(x => x.UnitId == currentProgression.UnitId), "Artifact on unit already saved " + currentProgression.UnitId);
                progressions.Add(currentProgression);
            }
            currentProgression = null;
            // Hands the slider back to the general reward generator.
            battle.DeactivateArtifactCollecting();
            battle.Actions.CallUnitArtifactSelected(null);
        }

        public void CheckExpiredArtifacts(List<UnitInstance> units)
        {
            for (int i = 0; i < units.Count; i++)
            {
                var artifact = units[i].Artifact;
                // EndTime is compared with the current Unix time in milliseconds.
                if (artifact != null && TimeUtils.UnixTimeNowMilliseconds() > artifact.EndTime)
                {
                    battle.Actions.CallUnitEvolExpired(units[i].Id, artifact.ArtifactId);
                    
                    // A saved progression is reset quietly; the active one also needs its
                    // generator cleared, a fresh reward placed and the counter refreshed to the
                    // first threshold.
                    var p = progressions.Find(x => x.UnitId == units[i].Id);
                    if (p != null)
                    {
                        p.Evolution = 0;
                        p.Hits = 0;
                    } else
                    {

                        if (currentProgression != null && currentProgression.UnitId == units[i].Id)
                        {
                            generator.Clear();
                            currentProgression.Evolution = 0;
                            currentProgression.Hits = 0;
                            generator.Generate(true);
                            ArtifactCounterChanged(new ArrowReward("Artifact", currentProgression.UnitId, 1, -1, null), currentProgression.Hits, context.World.Artifacts[currentProgression.UnitId].SwipesCountList[currentProgression.Evolution]);
                        }
                    }
                } 
            }
        }

        public void HandleArtifactCollected(ArrowReward reward)
        {
            if (!running)
            {
                return;
            }

            // Rewards whose Type does not match the active unit id are ignored.
            if (reward.Type == currentProgression.UnitId)
            {
                currentProgression.Hits++;
                var artifactDefinition = GetCurrentArtifactDefinition();
                var next = true;
                battle.Actions.CallArtifactCollected(reward.Type);
                // Worked example with SwipesCountList [3, 5] at evolution 0: the third hit sets
                // evolution 1 and hits 0, and CallUnitEvolved gets MultiplierList[0]; five more
                // hits give evolution 2, which equals Count, so collecting ends.
                if (currentProgression.Hits == artifactDefinition.SwipesCountList[currentProgression.Evolution])
                {
                    currentProgression.Evolution++;
                    currentProgression.Hits = 0;

                    battle.Actions.CallUnitEvolved(GetCurrentArtifactDefinition().Id, currentProgression.Evolution, artifactDefinition.MultiplierList[currentProgression.Evolution - 1]);
                   
                    if (currentProgression.Evolution == artifactDefinition.SwipesCountList.Count)
                    {
                        // Skipping the next reward here keeps SwipesCountList from being read at
                        // an index equal to its Count.
                        next = false;
                        DeactivateArtifactCollecting();
                    }
                }

                if (next)
                {
                    generator.Generate(true);
                    ArtifactCounterChanged(new ArrowReward("Artifact", currentProgression.UnitId, 1, -1, null), currentProgression.Hits, artifactDefinition.SwipesCountList[currentProgression.Evolution]);
                }

            }
        }

        private ArtifactDefinition GetCurrentArtifactDefinition()
        {
            return context.World.Artifacts[currentProgression.UnitId];
        }

        public ArtifactGenerator CreateRewardGenerator(string unitId)
        {
            var teamUnits = context.Player.Team.Units;
            var unitsIndex = teamUnits.FindIndex(x => x.Id == unitId);
            // unitId must belong to the player's team; the unit definition's Arrow key picks the
            // slider settings.
            var unit = teamUnits[unitsIndex];
            var settings = context.World.ArrowSettings[unit.Definition.Arrow];
            return new ArtifactGenerator(settings, context, unitId);
        }
    }
}

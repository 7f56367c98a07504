/*
 * Runs the tutorial as a chain of steps and saves progress in prefs under the "tutorial" key. Init
 * reads the current step id, creates that step's trigger through the factory and activates it.
 * When the trigger fires, the step processor runs the step's commands as a coroutine. The next
 * step id, or "Finished", is then saved, the next trigger is activated, and StepFinished is
 * raised. The next trigger is activated before StepFinished is raised, so a PreviousStepFinished
 * trigger on the next step fires from that same event.
 */
using System.Collections;
using Brivabex.Sl;
using UnityEngine;

namespace Idle.Tutorial
{
    public class TutorialManager : Brivabex.MonoGod
    {
        /// <summary>
        /// Public delegate field, invoked with the id of each finished step.
        /// </summary>
        public System.Action<string> StepFinished;

        [SerializeField]
        private Tools tools;

        [SerializeField]
        private Transform bodyContainer;

        [SerializeField]
        private TutorialStepProcessor stepProcessor;

        private Brivabex.IPrefs prefs;

        private IResource resource;

        private TutorialDefinition tutorialDef;

        public TutorialManager()
        {
        }

        public void Init(Brivabex.IPrefs prefs, IResource resource, TutorialDefinition tutorialDef)
        {
            this.prefs = prefs;
            this.resource = resource;
            this.tutorialDef = tutorialDef;

            this.UpdateCurrentState();
        }

        private void UpdateCurrentState()
        {
            var currentStepName = this.GetCurrentStep();

            // "Finished" is the marker for a completed tutorial, and no trigger is activated for
            // it.
            if (currentStepName != "Finished")
            {
                var step = this.tutorialDef.Steps.Find(x => x.Id == currentStepName);
                Dbg.Get().Assert(step != null, "Unknown tutorial step name " + currentStepName, false);
                var trigger = tools.TriggerFactory.Create(step.Trigger.Name, step.Trigger.Params);
                // The callback starts the step as a coroutine on this manager.
                trigger.Activate(this.tools, () => StartCoroutine(this.HandleStepTriggered(step)));
            }
        }

        private string GetCurrentStep()
        {
            if (this.prefs.HasKey("tutorial"))
            {
                return this.prefs.GetString("tutorial");
            }

            // With no saved progress, the tutorial starts at the first step; an empty step list
            // counts as finished.
            return this.tutorialDef.Steps.Count > 0 ? this.tutorialDef.Steps[0].Id : "Finished";
        }

        private IEnumerator HandleStepTriggered(TutorialStep step)
        {
            yield return StartCoroutine(this.stepProcessor.Process(this.tools, step));
            this.HandleStepFinished(step);
        }

        private void SetNextStep(TutorialStep step)
        {
            // Finds the step by reference, not by id.
            var index = tutorialDef.Steps.FindIndex(x => x == step);
            Dbg.Get().Assert(index != -1, "No such step exists", false);
            string nextStep = string.Empty;

            // With 3 steps, finishing index 2 saves "Finished", and finishing index 0 saves
            // Steps[1].Id.
            if (index == this.tutorialDef.Steps.Count - 1)
            {
                nextStep = "Finished";
            }
            else
            {
                nextStep = this.tutorialDef.Steps[index + 1].Id;
            }

            // This must be saved before UpdateCurrentState runs, because GetCurrentStep reads this
            // key to pick the next trigger.
            this.prefs.Save("tutorial", nextStep);
        }

        private void HandleStepFinished(TutorialStep step)
        {
            this.SetNextStep(step);
            this.UpdateCurrentState();

            // The null check covers the case where nothing has subscribed.
            if (this.StepFinished != null)
            {
                this.StepFinished.Invoke(step.Id);
            }
        }
    }
}

/*
 * Swaps a unit's body model according to its artifact evolution level and keeps the unit's
 * evolution stars and countdown in step. CustomCreateInit must run first, because it caches the
 * default body that SetEvolution shows, hides and copies scale from. PostInit resolves the sibling
 * UiComponent, reads this unit's artifact level from the session and applies it. Update polls the
 * same artifact every frame for the remaining time.
 */
using Brivabex;
using Brivabex.Sl;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using Idle.Data;
using Idle.User;
using TMPro;

namespace Idle.Vis
{
    public class EvolveComponent : VisComponent
    {
        [SerializeField] private List<GameObject> evolutions;
        public System.Action<int> EvolutionVisualChanged;
        
        private const string BodyName = "Unit-Container";
        private const int MaxStars = 3;
        
        private GameObject defaultBody = null;
        private GameObject evolvedBody = null;
        private AttackComponent attackComponent;
        private UiComponent uiComponent;
        float[] attackDelayMultipliers = new float[] { 1.0f, 0.8f, 0.6f, 0.5f };

        protected override void AwakeMe()
        {
        }

        public void SetEvolution(int level)
        {
            // The coroutine runs on Root's object, not on one under Visual. The coroutine toggles
            // Visual's GameObject off and on, and a coroutine hosted under Visual would stop at
            // that toggle. Everything up to its first yield runs now, so the body swap happens
            // before the UI calls below.
            Root.Instance.StartCoroutine(SetEvolutionCoroutine(level));

            if (level == 0)
            {
                uiComponent.SetEvolutionUiActive(false);
            }
            else
            {
                uiComponent.SetEvolutionUiActive(true);
                uiComponent.SetEvolutionLevel(level);
            }
        }

        void Update()
        {
            ArtifactProgression artifact = GetArtifactProgression();
            uiComponent.SetEvolutionTimerVisible(artifact != null);

            if (artifact != null)
            {
                // The remaining milliseconds become seconds: an EndTime 90,000 ms ahead gives
                // 90.0. Once EndTime has passed, the value goes negative.
                double secondsLeft = System.TimeSpan.FromMilliseconds(artifact.EndTime - TimeUtils.UnixTimeNowMilliseconds()).TotalSeconds;
                uiComponent.SetEvolutionTimer(secondsLeft);
            }
        }

        private IEnumerator SetEvolutionCoroutine(int level)
        {
            // Drops the previous evolved body so at most one clone exists at a time.
            if (evolvedBody != null)
            {
                Destroy(evolvedBody);
            }

            if (level == 0)
            {
                defaultBody.SetActive(true);
                defaultBody.name = BodyName;
            }
            else
            {
                // Level 1 maps to evolutions[0]. Levels past the list clamp to the last entry:
                // with 3 prefabs, level 5 gives index 4, which clamps to 2.
                int index = level - 1;

                if (index >= evolutions.Count)
                {
                    index = evolutions.Count - 1;
                }

                // Only the prefab's "Unit-Container" child is cloned, not the whole evolution
                // prefab.
                GameObject toInstantiate = evolutions[index].transform.Find(BodyName).gameObject;
                evolvedBody = Root.Instance.Services.Resolve<IResource>().MakeInstance<GameObject>(toInstantiate);
                evolvedBody.name = BodyName;

                evolvedBody.transform.SetParent(Visual.transform); 
                evolvedBody.transform.localPosition = Vector3.zero;
                evolvedBody.transform.localScale = defaultBody.transform.localScale;
            }
            
            if (level > 0)
            {
                // The hidden default body is renamed so that a lookup by BodyName under Visual
                // finds the evolved clone instead.
                defaultBody.name = BodyName+"0";
                defaultBody.gameObject.SetActive(false);
            }
            // After one frame, Visual is deactivated and reactivated. This re-initialises the
            // Animator that Visual keeps on that object against the swapped child hierarchy.
            // Listeners are notified only after this.
            yield return null;
            Visual.gameObject.SetActive(false);
            Visual.gameObject.SetActive(true);
            
            if (EvolutionVisualChanged != null)
            {
                EvolutionVisualChanged(level);
            }
        }

        protected override void CustomCreateInit(Visual visual)
        {
            Visual = visual;
            // Throws if Visual has no direct child named Unit-Container.
            defaultBody = Visual.transform.Find(BodyName).gameObject;
        }

        public override void PostInit()
        {
            attackComponent = Visual.Components.FindComponent<AttackComponent>("AttackComponent", true);
            uiComponent = Visual.Components.FindComponent<UiComponent>("UiComponent", true);
            ArtifactProgression artifactProgression = Root.Instance.Session.Helper.GetRequiredPlayerUnit(Visual.Id).Artifact;

            // A unit without an artifact is shown at level 0, which means the default body and the
            // evolution UI hidden.
            SetEvolution(artifactProgression != null ? artifactProgression.Level : 0);
        }

        private ArtifactProgression GetArtifactProgression()
        {
            return Root.Instance.Session.Helper.GetRequiredPlayerUnit(Visual.Id).Artifact;
        }
    }
}

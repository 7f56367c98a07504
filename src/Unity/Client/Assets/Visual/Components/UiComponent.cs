/*
 * A world-space overlay for a unit: evolution stars, evolution countdown and army count. Create
 * clones the prefab under the visual's "Poi/ui" anchor, or under "center" if that anchor is
 * missing. It then runs CreateInit, whose CustomCreateInit shows and fills the army count from the
 * session. EvolveComponent drives the evolution methods.
 */
using Brivabex;
using UnityEngine;
using TMPro;

namespace Idle.Vis
{
    public class UiComponent : VisComponent
    {
        [SerializeField] private TextMeshPro timer;
        [SerializeField] private GameObject timerBg;
        [SerializeField] private GameObject starsContainer;
        [SerializeField] private GameObject evolutionUi;
        [SerializeField] private GameObject unitsCountContainer;
        [SerializeField] private TextMeshPro unitsCountText;
        [SerializeField] private Animator armyCounterEffect;

        public static UiComponent Create(string id, Visual visual, GameObject prefab)
        {
            GameObject newGo = Root.Instance.Services.Resolve<Brivabex.Sl.IResource>().MakeInstance<GameObject>(prefab);
            // Transform.Find returns a true null when nothing matches, so ?? falls back correctly
            // here.
            Transform anchor = visual.transform.Find("Poi/ui") ?? visual.transform.Find("center");
            newGo.transform.SetParentAndReset(anchor);
            UiComponent comp = newGo.GetComponent<UiComponent>();
            comp.CreateInit(visual, id);

            return comp;
        }

        public void SetEvolutionUiActive(bool visible)
        {
            evolutionUi.SetActive(visible);
        }

        public void SetEvolutionUiVisible(bool visible)
        {
            // Toggles only the first child, leaving evolutionUi itself active.
            // SetEvolutionUiActive switches the whole root.
            evolutionUi.transform.GetChild(0).gameObject.SetActive(visible);
        }

        public void SetUnitsCountVisible(bool visible)
        {
            unitsCountContainer.SetActive(visible);
        }

        public void SetUnitsCount(long count)
        {
            // Fires the Show trigger on every call, including the first one from CustomCreateInit.
            unitsCountText.text = count.ConvertToSuffixNotation()+"x";
            armyCounterEffect.SetTrigger("Show");
        }

        public void SetEvolutionLevel(int level)
        {
            // Child i is lit when i < level. With 3 stars, level 2 lights children 0 and 1, and
            // any level of 3 or more lights all of them.
            for (int i = 0; i < starsContainer.transform.childCount; i++)
            {
                starsContainer.transform.GetChild(i).gameObject.SetActive(i < level);
            }
        }

        public void SetEvolutionTimer(double seconds)
        {
            timer.text = TimeUtils.FormatEvolutionTime(seconds);
        }

        public void SetEvolutionTimerVisible(bool visible)
        {
            // Hides only the text; timerBg is not touched here.
            timer.enabled = visible;
        }

        protected override void CustomCreateInit(Visual visual)
        {
            SetUnitsCountVisible(true);
            SetUnitsCount(Root.Instance.Session.Helper.GetRequiredPlayerUnit(visual.Id).Army);
        }
    }
}

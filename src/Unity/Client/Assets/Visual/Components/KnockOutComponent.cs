/*
 * Shows a unit's knocked-out state. It places a prefab with a revive countdown under "Poi/center",
 * darkens the unit's sprites, slows its animator, hides related UI and plays a "KnockOut" status
 * effect. PostInit looks up the evolve, UI, HP bar and artifact selector components, then applies
 * whatever state the session reports for this unit. Update refreshes the countdown about once a
 * second from the player's team data. While the unit is knocked out, evolution visual changes
 * trigger the darkening again.
 */
using Brivabex;
using UnityEngine;
using TMPro;
using Idle.User;

namespace Idle.Vis
{
    public class KnockOutComponent : VisComponent
    {
        [SerializeField] private TextMeshPro timerText;
        [SerializeField] private GameObject visualContainer;
        [SerializeField] private Material blackMaterial;
        [SerializeField] private Material spriteDiffuse;
        private bool active = false;
        /// <summary>
        /// Seconds left until the next countdown refresh.
        /// </summary>
        private float timer;
        private UiComponent uiComponent;
        private HpBarComponent hpBarComponent;
        private ArtifactSingleSelectorComponent artifactComponent;
        private EvolveComponent evolveComponent;
        private Vector3 originalScale;

        protected override void AwakeMe()
        {
            originalScale = transform.lossyScale;
        }
        
        public static KnockOutComponent Create(string id, Visual visual, GameObject prefab)
        {
            GameObject newGo = Root.Instance.Services.Resolve<Brivabex.Sl.IResource>().MakeInstance<GameObject>(prefab);
            Transform anchor = visual.transform.Find("Poi/center");
            newGo.transform.SetParent(anchor, false);
            newGo.transform.localPosition = Vector3.zero;
            KnockOutComponent comp = newGo.GetComponent<KnockOutComponent>();
            comp.CreateInit(visual, id);

            return comp;
        }

        public void SetActive(bool active)
        {
            this.active = active;
            visualContainer.SetActive(active);
            if (active)
            {
                BattleVisual.Instance.effects.PlayStatusEffectOnVisual("KnockOut", Visual);
            }
            else
            {
                BattleVisual.Instance.effects.StopStatusEffectOnVisual("KnockOut", Visual);
            }

            // These components are dereferenced without checks, so SetActive must not run before
            // PostInit has found them.
            hpBarComponent.SetEnabled(!active);
            uiComponent.SetUnitsCountVisible(!active);
            uiComponent.SetEvolutionUiVisible(!active);
            // Any artifact selection is cleared in both directions, not only when the unit is
            // knocked out.
            artifactComponent.Deselect();
            artifactComponent.SetActive(!active);
            SetVisualDarkened(active);
            // Animations play at 60% speed while the unit is knocked out.
            this.Visual.Animator.speed = active ? 0.6f : 1;
        }

        protected override void CustomCreateInit(Visual visual)
        {
            Visual = visual;
        }

        public override void PostInit()
        {
            evolveComponent = Visual.Components.FindComponent<EvolveComponent>("EvolveComponent", true);
            uiComponent = Visual.Components.FindComponent<UiComponent>("UiComponent", true);
            hpBarComponent = Visual.Components.FindComponent<HpBarComponent>("HpBar", true);
            artifactComponent = Visual.Components.FindComponent<ArtifactSingleSelectorComponent>("ArtifactSingleSelector", true);
            // Runs after the lookups above because SetActive uses them.
            SetActive(Root.Instance.Session.Helper.IsUnitKnockedOut(Visual.Id));
            // Three layers above the visual, so it draws over the HP bar (+1) and the status
            // effects (+2).
            GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = Visual.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder+3;
            
            Vector3 parentScale = Visual.transform.lossyScale;
            // Cancels the visual's scale. For example, parent 2 and original 1 give 0.5. Unlike
            // the HP bar, this ignores the facing direction.
            transform.localScale = 
                new Vector3(1 / parentScale.x * originalScale.x,
                1 / parentScale.y * originalScale.y , 1);

            if (evolveComponent != null)
            {
                evolveComponent.EvolutionVisualChanged += HandleEvolutionVisualChanged;
            }
        }

        private void SetVisualDarkened(bool darkened)
        {
            // Includes inactive renderers, so hidden parts are recolored as well.
            SpriteRenderer[] srs = Visual.transform.Find("Unit-Container").GetComponentsInChildren<SpriteRenderer>(true);

            if (darkened)
            {
                // Sets the shared material on every renderer. Restoring always uses spriteDiffuse,
                // whatever material a renderer had before.
                System.Array.ForEach(srs, x => x.sharedMaterial = blackMaterial);
            }
            else
            {
                System.Array.ForEach(srs, x => x.sharedMaterial = spriteDiffuse);
            }
        }
        
        private void Update()
        {
            // Timer starts at 0, so the first frame refreshes at once and then roughly every
            // second.
            if (timer <= 0)
            {
                if (active)
                {
                    UnitInstance person = Root.Instance.Session.Player.Team.Units.Find(x => x.Id == Visual.Id);
                    // The unit is looked up by this visual's id. For example, a ReviveTime 90000
                    // ms ahead of now gives a 90-second span.
                    System.TimeSpan span = System.TimeSpan.FromMilliseconds(person.ReviveTime - TimeUtils.UnixTimeNowMilliseconds());

                    timerText.text = TimeUtils.GetTimeFormatForKnock(span);
                }

                timer = 1.0f;
            }
            else
            {
                timer -= Time.deltaTime;
            }
        }

        protected override void DestroyMe()
        {
            if (evolveComponent != null)
            {
                // Matches the subscription made in PostInit.
                evolveComponent.EvolutionVisualChanged -= HandleEvolutionVisualChanged;
            }
        }

        private void HandleEvolutionVisualChanged(int level)
        {
            if (active)
            {
                // Evolution can replace the unit's sprites, so the dark material is applied again.
                SetVisualDarkened(true);
            }
        }
    }
}

/*
 * Creates a health bar from a prefab under the visual's "Poi/bar" anchor, or under "center" if
 * that path is absent, and shows health as the horizontal scale of a fill sprite. AwakeMe records
 * the bar's world scale and full fill width. CustomCreateInit uses those values to cancel out the
 * visual's scale, then subscribes to the dying event and fills the bar. SetProgress is then driven
 * by HpComponent, and the bar destroys itself once the visual starts dying.
 */
using System;
using UnityEngine;

namespace Idle.Vis
{
    public class HpBarComponent : VisComponent {
        [SerializeField] private SpriteRenderer fillBar;
        [SerializeField] private SpriteRenderer elementIcon;
        private Animator animator;
        private Vector3 originalScale;
        private float fullFillBarScaleX;

        protected override void AwakeMe()
        {
            animator = GetComponent<Animator>();
            originalScale = transform.lossyScale;
            fullFillBarScaleX = fillBar.transform.localScale.x;
        }

        public static HpBarComponent Create(string id, Visual visual, GameObject prefab)
        {
            GameObject newGo = Root.Instance.Services.Resolve<Brivabex.Sl.IResource>().MakeInstance<GameObject>(prefab);
            // Transform.Find returns null for a missing path, so the null-coalescing fallback
            // takes effect.
            Transform anchor = visual.transform.Find("Poi/bar") ?? visual.transform.Find("center");
            newGo.transform.SetParent(anchor, false);
            newGo.transform.localPosition = Vector3.zero;
            HpBarComponent comp = newGo.GetComponent<HpBarComponent>();
            comp.CreateInit(visual, id);

            return comp;
        }
        
        public override void PostInit()
        {
            // One sorting layer above the visual, so the bar draws over the unit.
            GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = Visual.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder+1;
        }

        protected override void CustomCreateInit(Visual visual)
        {
            Vector3 parentScale = Visual.transform.lossyScale;
            // Dividing by the parent's world scale keeps the bar at its recorded size. For
            // example, parent 2 and original 1 give a local scale of 0.5. The x value is also
            // signed by the parent's x scale and FacingDir.
            transform.localScale = 
                new Vector3(Math.Sign(transform.parent.lossyScale.x) * Visual.FacingDir / parentScale.x * originalScale.x,
                1 / parentScale.y * originalScale.y , 1);
            
            Visual.DyingStarted += HandleVisualStartDying;
            // Starts full. This also fires the "hit" trigger once.
            SetProgress(1.0f);
        }
        

        public void SetElementIcon(Sprite sprite)
        {
            elementIcon.sprite = sprite;
        }
        
        public void SetProgress(double progress)
        {
            Vector3 tempScale = fillBar.transform.localScale;
            // The value is not clamped. For example, progress 0.5 with a full width of 2 gives a
            // scale of 1.
            tempScale.x = (float) progress * fullFillBarScaleX;
            fillBar.transform.localScale = tempScale;
            // Every call replays the hit animation, whatever the value.
            animator.SetTrigger("hit");
        }
        
        private void HandleVisualStartDying(Visual visual)
        {   
            gameObject.Destroy();
        }

        void OnDestroy()
        {
            // Unsubscribes so the dying event no longer calls into a destroyed bar.
            Visual.DyingStarted -= HandleVisualStartDying;
        }

        void LateUpdate()
        {
        }
    }
}

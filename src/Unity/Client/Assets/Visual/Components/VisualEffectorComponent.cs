/*
 * Routes a visual's effect requests to the scene's EffectManager and keeps status effect objects
 * attached to the visual. PlayEffect picks a handler by string name. The "Attack" effect chooses
 * ground or spear playback from the attack component's type. CustomCreateInit creates the status
 * list and caches the Poi component, both of which PlayStatusEffect and StopStatusEffect rely on.
 * Status effects are drawn two layers above the visual and are removed by GameObject name.
 */
using Brivabex;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

namespace Idle.Vis
{
    public class VisualEffectorComponent : VisComponent
    {        
        private EffectManager manager;
        private EffectManager Manager
        {
            get
            {
                // The scene is searched again on every access until a manager is found, and the
                // result is cached after that.
                if(manager == null)
                    manager = Object.FindObjectOfType<EffectManager>();
                return manager;
            }
        }
        
        private List<GameObject> statusEffects;
        private PoiComponent poiComponent;

        public static VisualEffectorComponent Create(string id, Visual visual)
        {
            VisualEffectorComponent comp = visual.gameObject.GetComponent<VisualEffectorComponent>();
            if (comp == null)
            {
                comp = visual.gameObject.AddComponent<VisualEffectorComponent>();
            }
            comp.CreateInit(visual, id);

            return comp;
        }
        
        public void PlayEffect(string name, object args = null)
        {
            switch (name)
            {
                case "Attack":
                    StartAttackEffect();
                    break;
                case "Bump":
                    StartBumpEffect();
                    break;
                case "AttackImprove":
                    // args must be a boxed float. Null, or any other boxed type such as double,
                    // throws when unboxed.
                    PlayImprovedAttackEffect((float)args);
                    break;
                default:
                    // Any name not listed above throws.
                    throw new System.NotSupportedException("Effect with name " + name + " is not supported");
            }
        }
        
        public void PlayStatusEffect(GameObject statusEffect)
        {
            statusEffects.Add(statusEffect);
            // Attaches the effect to the "bar" anchor so it follows the visual.
            statusEffect.transform.SetParent(poiComponent.GetPoi("bar"));
            statusEffect.transform.localPosition = Vector3.zero;
            // Two layers above the visual: over the HP bar (+1) and under the knockout overlay
            // (+3).
            statusEffect.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = Visual.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder + 2;
        }
        
        public void StopStatusEffect(string statusEffect)
        {
            // Matches by GameObject name and removes only the first match. A name that is not
            // present does nothing.
            int index = statusEffects.FindIndex(x => x.name == statusEffect);

            if (index != -1)
            {
                // Destroys the object first, then drops it from the list so no stale entry
                // remains.
                statusEffects[index].Destroy();
                statusEffects.RemoveAt(index);
            }
        }

        private void StartAttackEffect()
        {
            Transform poi = Visual.Components.FindComponent<PoiComponent>("Poi").GetPoi("impact");
            // Only Ground and Spear are handled. Any other attack type throws.
            AttackComponent.AttackType attackType = Visual.Components.FindComponent<AttackComponent>("AttackComponent").Attack;
            switch(attackType)
            {
                case AttackComponent.AttackType.Ground:
                    Manager.PlayGroundAttackEffect(poi, Visual);
                    break;
                case AttackComponent.AttackType.Spear:
                    Manager.PlaySpearAttackEffect(poi, Visual);
                    break;
                default:
                    throw new System.NotSupportedException("attackType "+ attackType +" is not supported");
            }
        }

        private void StartBumpEffect()
        {
            Manager.PlayBumpEffect(Visual);
        }
        
        private void PlayImprovedAttackEffect(float attack)
        {
            Manager.PlayAttackIncreaseEffect(attack, Visual);
        }


        protected override void CustomCreateInit(Visual visual)
        {
            // The status list exists only after create init, so status effects must not be played
            // before it.
            statusEffects = new List<GameObject>();
            poiComponent = Visual.Components.FindComponent<PoiComponent>("Poi");
        }
    }
}

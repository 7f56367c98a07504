/*
 * Tracks a visual's hit points. SetInitialHp sets both the current value and the denominator used
 * for the bar ratio. Hit subtracts damage with a floor of zero, updates the "HpBar" component if
 * it exists, and notifies OnHit with the remaining hp. When hp reaches zero, Hit starts the
 * visual's death coroutine and disables the component.
 */
using UnityEngine;
using Idle.Battle;
using Idle.User;

namespace Idle.Vis
{
    public class HpComponent : VisComponent
    {
        public System.Action<double> OnHit;
        private double hp;
        private double initialHp;
        private bool enabled;

        public static HpComponent Create(string id, Visual visual)
        {
            HpComponent comp = visual.gameObject.GetComponent<HpComponent>();
            if (comp == null)
            {
                comp = visual.gameObject.AddComponent<HpComponent>();
            }
            comp.CreateInit(visual, id);

            return comp;
        }

        public override void SetEnabled(bool active)
        {
            enabled = active;
        }

        protected override void CustomCreateInit(Visual visual)
        {
            SetEnabled(true);
        }
        
        public double Hit(double damage)
        {
            // After death the component is disabled, so any later hit asserts and deals nothing.
            if(!enabled)
            {
                Dbg.Get().Assert(false, "False");
                return 0;
            }

            var newHp = System.Math.Max(hp - damage, 0.0);
            // For example, hp 30 and damage 50 give a new hp of 0 and 30 damage actually dealt.
            var didDamage = System.Math.Abs(hp - newHp); 
            hp = newHp;
            
            if (hp <= 0)
            {
                StartCoroutine(Visual.StartDieCoroutine());
                // Disabling here is what keeps the death coroutine from being started twice.
                SetEnabled(false);
            }
            
            HpBarComponent hpBar = Visual.Components.FindComponent<HpBarComponent>("HpBar");

            if (hpBar != null)
            {
                hpBar.SetProgress(hp / initialHp);
            }

            if (OnHit != null)
            {
                OnHit(hp);
            }
            
            // Returns the damage actually removed, never more than the hp that remained.
            return didDamage;
        }

        public void SetInitialHp(double hp)
        {
            initialHp = hp;
            // The field is qualified because the parameter shadows it.
            this.hp = hp;
        }
    }
}

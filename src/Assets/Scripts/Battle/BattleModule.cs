/*
 * Base for battle modules: Update, Activate and Deactivate forward directly to the abstract Custom
 * hooks, and Update returns CustomUpdate's result. The stored IBattle is private and not read by
 * this class.
 */
using UnityEngine;
using Idle.User;

namespace Idle.Battle {
    public abstract class BattleModule {
        IBattle battle;

        public BattleModule(IBattle battle) {
            this.battle = battle;
        }

        public bool Update(float dt) {
            return CustomUpdate(dt);
        }

        public void Activate() {
            CustomActivate();
        }

        public void Deactivate() {
            CustomDeactivate();
        }

        protected abstract void CustomActivate();
        protected abstract void CustomDeactivate();
        protected abstract bool CustomUpdate(float dt);
    }
}

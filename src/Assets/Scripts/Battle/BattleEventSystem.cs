/*
 * Exposes one shared instance through Instance; VisualTouchEvent can be set during a frame and
 * LateUpdate clears it after every frame.
 */
using Brivabex;

namespace Idle.Battle
{
    public class BattleEventSystem : MonoGod
    {
        public static BattleEventSystem Instance { get; private set; }
        
        public bool VisualTouchEvent { get; set; }

        protected override void AwakeMe()
        {
            Instance = this;
        }

        private void LateUpdate()
        {
            VisualTouchEvent = false;
        }
    }
}

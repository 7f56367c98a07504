// Stand-in for Unity: a component that can be enabled and disabled.
namespace UnityEngine
{
    public class Behaviour : Component
    {
        private bool enabledValue = true;

        public bool enabled
        {
            get { return enabledValue; }
            set
            {
                if (enabledValue == value)
                {
                    return;
                }

                enabledValue = value;
                if (value)
                {
                    World.Enable(this);
                }
                else
                {
                    World.Disable(this);
                }
            }
        }

        internal bool IsActiveAndEnabled
        {
            get { return enabledValue && !destroyed && !gameObjectValue.isTemplate && gameObjectValue.activeInHierarchy; }
        }

        internal virtual void EngineEnable()
        {
        }

        internal virtual void EngineDisable()
        {
        }
    }
}

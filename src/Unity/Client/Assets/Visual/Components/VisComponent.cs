/*
 * Base class for visual components. CreateInit binds the owning Visual, keeps the existing Id when
 * null is passed, then calls the CustomCreateInit hook. PostInit and SetEnabled can be overridden.
 */
using Brivabex;

namespace Idle.Vis
{
    public abstract class VisComponent : MonoGod
    {
        public string Id;
        public bool PrefabComponent;

        public Visual Visual { get; protected set; }

        public void CreateInit(Visual visual, string id)
        {
            Visual = visual;

            if (id != null)
            {
                Id = id;
            }

            CustomCreateInit(visual);
        }

        protected virtual void CustomCreateInit(Visual visual)
        {
        }

        public virtual void PostInit()
        {
        }

        public virtual void SetEnabled(bool active)
        {
            enabled = active;
        }
    }
}

/*
 * Adds a VisMonoComposite to the visual's GameObject, initializes it with the visual and the id,
 * and returns it.
 */
using Brivabex;

namespace Idle.Vis
{
    public class ComponentFactory : MonoGod
    {
        public VisMonoComposite CreateComposite(string id, Visual visual)
        {
            var composite = visual.gameObject.AddComponent<VisMonoComposite>();
            composite.CreateInit(visual, id);
            return composite;
        }
    }
}

// Stand-in for Unity: the base of components that draw something.
namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;

        public Material sharedMaterial { get; set; }

        public int sortingOrder { get; set; }
    }
}

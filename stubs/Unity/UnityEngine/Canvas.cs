// Stand-in for Unity: the root of a UI tree; a disabled canvas hides what is under it.
namespace UnityEngine
{
    public sealed class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; }

        public bool overrideSorting { get; set; }

        public string sortingLayerName { get; set; } = "Default";

        public int sortingOrder { get; set; }
    }

    public enum RenderMode
    {
        ScreenSpaceOverlay,
        ScreenSpaceCamera,
        WorldSpace
    }
}

// Stand-in for Unity: what Engine.Click did.
namespace UnityEngine
{
    public enum ClickResult
    {
        Clicked,
        NotInteractable,
        NotFound
    }
}

// Stand-in for Unity: the base of UI components; they live on objects with a RectTransform.
namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
    }
}

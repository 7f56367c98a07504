// Stand-in for Unity: the data of a pointer event such as a click.
namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public PointerEventData()
        {
        }

        /// <summary>
        /// The event system argument is ignored in this stub; Unity's constructor keeps it on the
        /// event data.
        /// </summary>
        public PointerEventData(EventSystem eventSystem)
        {
        }
    }
}

// Stand-in for Unity: the base of UI controls, which can be made non-interactable.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        private bool interactableValue = true;
        private Image imageValue;

        public bool interactable
        {
            get { return interactableValue; }
            set { interactableValue = value; }
        }

        public Image image
        {
            // With none set, this stub falls back to an Image on the same object; Unity returns
            // the target graphic as an Image, null if unset.
            get { return imageValue != null ? imageValue : GetComponent<Image>(); }
            set { imageValue = value; }
        }
    }
}

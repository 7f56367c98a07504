// Stand-in for Unity: a UI button; a click invokes onClick when it is interactable.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Button : Selectable
    {
        private ButtonClickedEvent onClickValue = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get { return onClickValue; }
            set { onClickValue = value; }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (!IsActiveAndEnabled || !interactable)
            {
                return;
            }

            // eventData is ignored; Unity's Button reacts only to the left button.
            onClick.Invoke();
        }

        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }
    }
}

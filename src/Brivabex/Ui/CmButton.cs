/*
 * Unity Button that also raises a plain OnClick event, only when it is interactable at click time.
 */
using System;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Brivabex.Ui
{
    public class CmButton : Button
    {
        public event Action OnClick;

        public void SetActive(bool active)
        {
            interactable = active;
        }

        public override void OnPointerClick(PointerEventData eventData)
        {
            // Base handling runs first, so onClick listeners fire before OnClick.
            base.OnPointerClick(eventData);

            if (interactable)
            {
                OnClick?.Invoke();
            }
        }
    }
}

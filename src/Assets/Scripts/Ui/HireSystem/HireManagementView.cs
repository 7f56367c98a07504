/*
 * Presents the hire panel: a Canvas disabled at start, an animator with Show and Hide triggers, a
 * close button, a backdrop area and a container for rows. ManagementSmb behaviours on the animator
 * report entering and leaving its named states, and this class turns those into Open, Closed,
 * Closing and Openning strings for the controller. OnAnimationEvent toggles the canvas, and
 * IsVisible reports that canvas flag.
 */
using Brivabex;
using System;
using UnityEngine;
using UnityEngine.UI;
using Brivabex.Ui;

namespace Idle.Ui
{
    public class HireManagementView : MonoGod
    {
        [SerializeField]
        CmButton closeButton;
        [SerializeField]
        CmButton closeArea;

        [SerializeField]
        Transform container;
        [SerializeField]
        Animator animator;

        Brivabex.Sl.IText text;
        Canvas canvas;

        public event Action CloseClicked;
        public event Action<string> StateChanged;

        protected override void AwakeMe()
        {
            canvas = this.GetRequiredComponent<Canvas>();
            // Every ManagementSmb on the animator reports through the same two handlers.
            ManagementSmb[] smbs = animator.GetBehaviours<ManagementSmb>();
            Array.ForEach(smbs, x => x.StateEntered += HandleStateEntered);
            Array.ForEach(smbs, x => x.StateExit += HandleStateExit);
            closeButton.onClick.AddListener(HandleCloseClick);
            closeArea.onClick.AddListener(HandleCloseClick);
            // The backdrop image is enabled only while the panel is shown, so clicking outside
            // closes the panel only then.
            closeArea.image.enabled = false;
            canvas.enabled = false;
           
        }
        public bool IsVisible()
        {
            return canvas.enabled;
        }

        public void PlayOpenAnim()
        {
            closeArea.image.enabled = true;
            animator.SetTrigger("Show");
        }

        public void PlayCloseAnim()
        {
            closeArea.image.enabled = false;
            animator.SetTrigger("Hide");
            GetComponent<Canvas>().enabled = true;
        }

        public void SetPosition(GameObject item, int position)
        {
            item.transform.SetSiblingIndex(position);
        }

        /// <summary>
        /// Reparents the row into the container, zeroes its local Z and resets its scale so the
        /// prefab's placement does not carry over.
        /// </summary>
        public void AddItem(GameObject item)
        {
            item.transform.SetParent(container);
            item.transform.SetLocalPositionZ(0);
            item.transform.localScale = Vector3.one;
        }

        public void RemoveUnitItem(UnitItem item)
        {
            Destroy(item.gameObject);
        }

        void HandleCloseClick()
        {
            if (CloseClicked != null)
            {
                CloseClicked();
            }
        }

        /// <summary>
        /// InitialClosed counts as Closed. Any other name, including the null ManagementSmb passes
        /// when no listed name matches, throws.
        /// </summary>
        void HandleStateEntered(string stateName)
        {
            if (stateName == "Open")
            {
                StateChanged("Open");
            }
            else if (stateName == "Closed")
            {
                StateChanged("Closed");
            }
            else if (stateName == "InitialClosed")
            {
                StateChanged("Closed");
            }
            else
            {
                throw new NotSupportedException(stateName + " not supported");
            }
        }
        /// <summary>
        /// Leaving Open means the panel is closing; leaving Closed or InitialClosed means it is
        /// opening.
        /// </summary>
        void HandleStateExit(string stateName)
        {
            if (stateName == "Open")
            {
                StateChanged("Closing");
            }
            else if (stateName == "Closed")
            {
                StateChanged("Openning");
            }
            else if (stateName == "InitialClosed")
            {
                StateChanged("Openning");
            }
            else
            {
                throw new NotSupportedException(stateName + " not supported");
            }
        }

        /// <summary>
        /// "Open" enables the canvas and "Close" disables it; other values are ignored.
        /// </summary>
        void OnAnimationEvent(string param)
        {
            if (param == "Open")
            {
                canvas.enabled = true;
            }
            else if (param == "Close")
            {
                canvas.enabled = false;
            }
        }
    }
}

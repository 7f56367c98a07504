/*
 * Opens a scrolling text window and reports when it goes away. Show creates a new window on every
 * call, with no check for an existing one, calls Init with the text and callback, and parents the
 * window to a canvas above its siblings. The optional callback runs from DestroyMe, not from the
 * close click.
 */
using System;
using UnityEngine;

namespace Idle.Ui
{
    [RequireComponent(typeof(ScrollWindowView))]
    public class ScrollWindowController : Brivabex.MonoGod
    {
        [SerializeField] private ScrollWindowView view;

        private Action onClosed;

        public static void Show(string text, Action onClosed = null)
        {
            GameObject prefab = Root.Instance.Services.Resolve<Brivabex.Sl.IResource>().Load<GameObject>("Prefabs/Ui/ScrollWindow");
            GameObject go = Root.Instance.Services.Resolve<Brivabex.Sl.IResource>().MakeInstance(prefab);

            go.GetComponent<ScrollWindowController>().Init(text, onClosed);

            go.transform.SetParent(FindObjectOfType<Canvas>().transform);
            go.transform.SetAsLastSibling();
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            ((RectTransform)go.transform).offsetMax = Vector3.one;
            ((RectTransform)go.transform).offsetMin = Vector3.zero;
        }

        public void Init(string text, Action onClosed)
        {
            this.onClosed = onClosed;

            view.SetText(text);
            view.CloseButtonClicked += HandleClose;

        }

        /// <summary>
        /// Starts the close animation only; onClosed waits until the object is actually destroyed.
        /// </summary>
        private void HandleClose()
        {
            view.Close();
        }

        protected override void DestroyMe()
        {
            if (onClosed != null)
            {
                onClosed();
            }
        }
    }
}

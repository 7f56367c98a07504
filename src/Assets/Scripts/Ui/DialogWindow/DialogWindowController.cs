/*
 * Static entry points for modal dialogs. Each Show loads the "Prefabs/Ui/DialogWindow" prefab
 * through IResource, instantiates it, and hands the text, settings and callbacks to the instance's
 * controller, which sets up the view as a one-button confirmation or a yes/no pair. The instance
 * is then stretched over the canvas, and every call creates a new window.
 */
using System;
using Brivabex;
using Brivabex.Sl;
using UnityEngine;

namespace Idle.Ui
{
    [RequireComponent(typeof(DialogWindowView))]
    public class DialogWindowController : MonoGod
    {
        [SerializeField] private DialogWindowView view;

        public static void Show(string text, DialogSettings settings, Action confirmAction = null)
        {
            // The prefab is loaded on every call and must carry a DialogWindowController whose
            // view field is assigned.
            var prefab = Root.Instance.Services.Resolve<IResource>().Load<GameObject>("Prefabs/Ui/DialogWindow");
            var instance = Root.Instance.Services.Resolve<IResource>().MakeInstance<GameObject>(prefab);
            instance.GetComponent<DialogWindowController>().Init(text, settings, confirmAction);
            MakeFullScreen(instance);
        }

        public static void Show(string text, DialogSettings settings, Action yesAction, Action noAction)
        {
            var prefab = Root.Instance.Services.Resolve<IResource>().Load<GameObject>("Prefabs/Ui/DialogWindow");
            var instance = Root.Instance.Services.Resolve<IResource>().MakeInstance<GameObject>(prefab);
            instance.GetComponent<DialogWindowController>().Init(text, settings, yesAction, noAction);
            MakeFullScreen(instance);
        }

        private static void MakeFullScreen(GameObject instance)
        {
            // Parents the window to the first Canvas that FindObjectOfType returns, and
            // SetAsLastSibling draws it above that canvas's other children; the zero position,
            // unit scale and offsets then size it against the canvas rect.
            instance.transform.SetParent(FindObjectOfType<Canvas>().transform);
            instance.transform.SetAsLastSibling();
            instance.transform.localPosition = Vector3.zero;
            instance.transform.localScale = Vector3.one;
            (instance.transform as RectTransform).offsetMax = Vector3.one;
            (instance.transform as RectTransform).offsetMin = Vector3.zero;
        }

        public void Init(string text, DialogSettings settings, Action confirmAction)
        {
            view.SetText(text);
            view.SetAsConfirmation(settings, confirmAction);
        }

        public void Init(string text, DialogSettings settings, Action yesAction, Action noAction)
        {
            view.SetText(text);
            view.SetYesNo(settings, yesAction, noAction);
        }

        private void HandleClose()
        {
            view.Close();
        }
    }
}

/*
 * Loads the agreement window prefab, instantiates it, passes it the caller's callback and
 * stretches it over a scene canvas. Show is the entry point: Init fills the view with localized
 * text and four button actions. Agree runs the callback, exit quits the application and the other
 * two open the terms and privacy URLs.
 */
using System;
using Brivabex;
using Brivabex.Sl;
using UnityEngine;

namespace Idle.Ui
{
    [RequireComponent(typeof(AgreementWindowView))]
    public class AgreementWindowController : MonoGod
    {
        [SerializeField] private AgreementWindowView view;

        public static void Show(Action onAgree)
        {
            var prefab = Root.Instance.Services.Resolve<IResource>().Load<GameObject>("Prefabs/Ui/AgreementWindow");
            var instance = Root.Instance.Services.Resolve<IResource>().MakeInstance<GameObject>(prefab);
            // Init runs before the window is reparented, so the view already has its text and
            // actions when it joins the canvas.
            instance.GetComponent<AgreementWindowController>().Init(onAgree);
            MakeFullScreen(instance);
        }

        private static void MakeFullScreen(GameObject instance)
        {
            // A Canvas must exist in the scene, or the call to transform fails; with several
            // canvases, whichever FindObjectOfType returns is used.
            instance.transform.SetParent(FindObjectOfType<Canvas>().transform);
            // Moving it to the last sibling draws the window above every other child of that
            // canvas.
            instance.transform.SetAsLastSibling();
            instance.transform.localPosition = Vector3.zero;
            instance.transform.localScale = Vector3.one;
            (instance.transform as RectTransform).offsetMax = Vector3.one;
            (instance.transform as RectTransform).offsetMin = Vector3.zero;
        }

        public void Init(Action onAgree)
        {
            view.SetText(Root.Instance.Services.Resolve<IText>().GetText("STR_AGREEMENT_TEXT"));

            view.SetActions(
                agreeAction: () => { onAgree(); },
                exitAction: () => { Application.Quit(); },
                termsOfUseAction: () => { Application.OpenURL(UrlConst.TermsOfUseUrl); },
                privacyPolicyAction: () => { Application.OpenURL(UrlConst.PrivacyPolicyUrl); });
        }

        private void HandleClose()
        {
            view.Close();
        }
    }
}

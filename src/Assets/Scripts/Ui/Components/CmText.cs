/*
 * Binds a text id to localized text. In AwakeMe it finds a TextMeshProUGUI and/or TextMeshPro on
 * the same object, fills them from the IText service using textId, and reloads whenever the
 * service raises OnChanged; DestroyMe removes that handler.
 */
using Brivabex;
using Brivabex.Sl;
using TMPro;
using UnityEngine;

namespace Idle.Ui.Components
{
    public class CmText : MonoGod
    {
        [SerializeField] private string textId;

        private TextMeshProUGUI tmpProUi;
        private TextMeshPro tmpPro;

        protected override void AwakeMe()
        {
            tmpProUi = GetComponent<TextMeshProUGUI>();
            tmpPro = GetComponent<TextMeshPro>();

            Root.Instance.Services.Resolve<IText>().OnChanged += HandleTextsChanged;
            LoadText();
        }

        protected override void DestroyMe()
        {
            // Unsubscribing here stops the shared text service from calling back into this
            // component after it is destroyed.
            Root.Instance.Services.Resolve<IText>().OnChanged -= HandleTextsChanged;
        }

        private void HandleTextsChanged()
        {
            LoadText();
        }

        private void LoadText()
        {
            // An empty textId or the absence of both text components is reported through Dbg, with
            // the object's full name included for locating it.
            Dbg.Get().Assert(!string.IsNullOrEmpty(textId), "TextId is null on " + gameObject.GetFullName());
            if (tmpProUi != null)
            {
                tmpProUi.text = Root.Instance.Services.Resolve<IText>().GetText(textId);
            }

            if (tmpPro != null)
            {
                tmpPro.text = Root.Instance.Services.Resolve<IText>().GetText(textId);
            }

            Dbg.Get().Assert(tmpProUi != null || tmpPro, "No TextMeshPro found on " + gameObject.GetFullName());
        }
    }
}

/*
 * Shows a list of localized sentences one at a time in a dialog. Init supplies the text ids, and
 * each ShowNext call advances to the next one.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace Idle.Tutorial
{
    public class Dialog : Brivabex.MonoGod
    {
        [SerializeField]
        private GameObject dialogRoot;

        [SerializeField]
        private TextMeshProUGUI textComponent;

        [SerializeField]
        private GameObject tapToContinueGo;

        private List<string> sentences;

        /// <summary>
        /// Starts at -1 so that the first ShowNext shows index 0. Init does not reset it.
        /// </summary>
        private int sentenceIndex = -1;

        public Dialog()
        {
        }

        public void Init(List<string> sentences)
        {
            this.sentences = sentences;
        }

        /// <summary>
        /// Activates the root even when no sentences are left. The index keeps growing past the
        /// end, so every later call returns false too.
        /// </summary>
        public bool ShowNext(bool showTapToContinue)
        {
            this.dialogRoot.SetActive(true);
            this.sentenceIndex++;
            if (this.sentenceIndex >= this.sentences.Count)
            {
                return false;
            }
            this.SetText(this.sentences[this.sentenceIndex]);
            this.tapToContinueGo.SetActive(showTapToContinue);
            return true;
        }

        public void Hide()
        {
            this.dialogRoot.SetActive(false);
        }

        private void SetText(string textId)
        {
            // The sentence is a text id, and the shown string comes from the IText service.
            this.textComponent.text = Root.Instance.Services.Resolve<Brivabex.Sl.IText>().GetText(textId);
        }
    }
}

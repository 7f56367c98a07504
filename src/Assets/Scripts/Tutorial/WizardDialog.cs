/*
 * Shows a tutorial speech dialog on one of two sides. Show fills either the index-0 (left) or
 * index-1 entries of the texts, tapToContinuTexts, wizards and bubbles lists, hides the other
 * side, gives every wizard image the named face sprite, then runs Open, which fires the animator's
 * "Show" trigger and waits half a second. Close fires "Hide", waits half a second and deactivates
 * root, so a caller yielding on either coroutine resumes only after that wait.
 */
using System.Collections;
using System.Collections.Generic;
using Brivabex;
using Brivabex.Sl;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Idle.Tutorial
{
    public class WizardDialog : MonoGod
    {
        [SerializeField] private TextMeshProUGUI continueConditionText;

        [SerializeField] private GameObject root;

        [SerializeField] private Animator animator;

        [SerializeField] private List<Image> wizards;

        [SerializeField] private List<Image> bubbles;

        [SerializeField] private List<TextMeshProUGUI> texts;
        /// <summary>
        /// Index 0 of these four lists is the left side and index 1 the right, so each list needs
        /// at least two elements.
        /// </summary>
        [SerializeField] private List<TextMeshProUGUI> tapToContinuTexts;

        private IText textManager;

        [SerializeField] private List<Sprite> faces;
        private bool left;

        protected override void AwakeMe()
        {
            textManager = Root.Instance.Services.Resolve<IText>();
        }

        public IEnumerator Show(string mainText, string conditionText, bool left, string faceName)
        {
            this.left = left;

            // Stays empty when no condition text id is given, so the visible side's continue text
            // is cleared instead of keeping an earlier value.
            var tapToContinueText = string.Empty;
            if (!string.IsNullOrEmpty(conditionText))
            {
                tapToContinueText = textManager.GetText(conditionText);
            }



            if (left)
            {
                texts[0].enabled = true;
                texts[1].enabled = false;
                texts[0].text = textManager.GetText(mainText);

                tapToContinuTexts[0].enabled = true;
                tapToContinuTexts[0].text = tapToContinueText;
                tapToContinuTexts[1].enabled = false;

                wizards[0].gameObject.SetActive(true);
                wizards[1].gameObject.SetActive(false);

                bubbles[0].gameObject.SetActive(true);
                bubbles[1].gameObject.SetActive(false);
            }
            else
            {
                texts[0].enabled = false;
                texts[1].enabled = true;
                texts[1].text = textManager.GetText(mainText);
                
                tapToContinuTexts[1].enabled = true;
                tapToContinuTexts[1].text = tapToContinueText;
                tapToContinuTexts[0].enabled = false;

                wizards[1].gameObject.SetActive(true);
                wizards[0].gameObject.SetActive(false);
                
                bubbles[1].gameObject.SetActive(true);
                bubbles[0].gameObject.SetActive(false);
            }
            
            // Both wizard images get the same face; if no sprite's name equals faceName, Find
            // returns null and that null is assigned as the sprite.
            wizards.ForEach(x => x.sprite = faces.Find(y => y.name == faceName));            

            // Show completes only after Open's half-second wait has elapsed.
            yield return StartCoroutine(Open(left));
        }

        public IEnumerator Open(bool left)
        {
            animator.SetTrigger("Show");
            yield return new WaitForSeconds(0.5f);
        }

        public IEnumerator Close()
        {
            animator.SetTrigger("Hide");
            yield return new WaitForSeconds(0.5f);
            root.gameObject.SetActive(false);
        }
    }
}

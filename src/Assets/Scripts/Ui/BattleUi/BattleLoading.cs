/*
 * Loading overlay that turns on at once and fades out over frames. Hide lowers a shared alpha by
 * colorStep each frame on every Image and TextMeshProUGUI found under this object when AwakeMe
 * ran, then deactivates the object once alpha reaches zero.
 */
using System;
using System.Collections;
using Brivabex;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Idle.Ui
{
    public class BattleLoading : MonoGod
    {
        [SerializeField] private TextMeshProUGUI loadingText;
        /// <summary>
        /// Must be positive or alpha never drops and the fade loop never ends; with 0.1 the fade
        /// takes ten frames, 0.9, 0.8 and so on down to 0, with Math.Max keeping the last step from
        /// going below zero.
        /// </summary>
        [SerializeField] private float colorStep = 0.1f;

        private Image[] images;
        private TextMeshProUGUI[] texts;


        protected override void AwakeMe()
        {
            // Gathered once, so children added later are not faded.
            images = gameObject.transform.GetComponentsInChildren<Image>();
            texts = gameObject.transform.GetComponentsInChildren<TextMeshProUGUI>();
        }

        public void SetActive(bool active)
        {
            if (active)
            {
                gameObject.SetActive(true);
                StartCoroutine(Show());
            }
            else
            {
                // The fade always starts from alpha 1, whatever the current colors are.
                StartCoroutine(Hide());
            }
        }

        private IEnumerator Show()
        {
            yield break;
        }

        private IEnumerator Hide()
        {
            var alpha = 1f;
            while (alpha > 0f)
            {
                alpha = Math.Max(0f, alpha - colorStep);
                SetAlpha(alpha);
                yield return 0;
            }

            gameObject.SetActive(false);
        }

        private void SetAlpha(float alpha)
        {
            Array.ForEach(images, x => x.color = new Color(x.color.r, x.color.g, x.color.b, alpha));

            Array.ForEach(texts, x => x.color = new Color(x.color.r, x.color.g, x.color.b, alpha));
        }
    }
}

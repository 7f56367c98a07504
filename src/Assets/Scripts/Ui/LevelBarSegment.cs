/*
 * Colours one segment of a level bar, switching its image between an active and an inactive
 * colour. SetHighlighted stops any transition still running and starts a new coroutine, so only
 * the latest request drives the colour. A call without interpolation, and the very first call,
 * sets the colour at once and marks the segment initialized. Later interpolated calls fade the
 * colour, and a segment that turns on flashes yellow before it settles on the active colour.
 */
using System.Collections.Generic;
using Brivabex.Sl;
using Brivabex.Ui;
using Idle.Data;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;
using Idle.User;
using System;
using System.Collections;
using UnityEngine.Analytics;


namespace Idle.Ui
{
    public class LevelBarSegment : Brivabex.MonoGod
    {

        [SerializeField] private Color active;
        [SerializeField] private Color inactive;
        [SerializeField] private Image image;
        [SerializeField] private Animator animator;

        private bool isHighlighted;
        /// <summary>
        /// Stays false until a non-interpolated pass has run, so a first request that asks for
        /// interpolation still snaps straight to its colour.
        /// </summary>
        private bool initialized;

        /// <summary>
        /// Set back to null when a transition finishes, so SetHighlighted only stops a coroutine
        /// that is still alive.
        /// </summary>
        private Coroutine highLightCoroutine;
        
        public void SetHighlighted(bool highlighted, bool useColorInterpolation)
        {
            if (this.highLightCoroutine != null)
            {
                this.StopCoroutine(this.highLightCoroutine);
            }

            this.highLightCoroutine = this.StartCoroutine(SetHighlightedCoroutine(highlighted, useColorInterpolation));
        }

        private IEnumerator SetHighlightedCoroutine(bool highlighted, bool useColorInterpolation)
        {
            // This is computed before isHighlighted is overwritten. It is true only on an
            // off-to-on change, so highlighting an already lit segment skips the yellow flash.
            var toHighlight = !this.isHighlighted && highlighted;
            this.isHighlighted = highlighted;

            if (useColorInterpolation && this.initialized)
            {
                if (!highlighted)
                {
                    yield return Interpolate(this.inactive, 0.1f);
                }
                else
                {
                    if (toHighlight)
                    {
                        yield return Interpolate(Color.yellow, 0.1f);
                        // The whole turn-on sequence lasts about 0.35 seconds: 0.1 to reach
                        // yellow, a 0.05 hold, then 0.2 to reach the active colour.
                        yield return new WaitForSeconds(0.05f);
                    }
                    yield return Interpolate(this.active, 0.2f);
                }
            }
            else
            {
                this.initialized = true;
                this.image.color = highlighted ? this.active : this.inactive;
            }

            this.highLightCoroutine = null;
        }

        private IEnumerator Interpolate(Color toColor, float time)
        {
            var startTime = Time.time;
            // The fade starts from the current colour, so a fade that was stopped halfway resumes
            // from the partial colour instead of jumping.
            var startColor = this.image.color;

            while (true)
            {
                // c is the elapsed fraction, capped at 1. With time 0.2 and 0.1 seconds gone, c is
                // 0.5 and the colour is halfway; the final step lands exactly on toColor.
                var c = Mathf.Min(1.0f, (Time.time - startTime) / time);
                this.image.color = Color.Lerp(startColor, toColor, c);
                
                if (c >= 1)
                {
                    yield break;
                }

                // Waits one frame between colour steps.
                yield return 0;
            }
        }
    }
}

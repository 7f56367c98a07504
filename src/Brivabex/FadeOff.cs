/*
 * Coroutine that fades every SpriteRenderer under this object, inactive ones included, between two
 * alpha values over a duration.
 */
using System.Collections;
using UnityEngine;

namespace Brivabex
{
    public class FadeOff : MonoGod
    {
        public IEnumerator Play(float fromAlpha, float toAlpha, float duration)
        {
            // Collected once at start, so children added during the fade keep their alpha.
            var renderers = GetComponentsInChildren<SpriteRenderer>(true);
            yield return StartCoroutine(VisualUtils.Iterate(fromAlpha, toAlpha, duration, alpha =>
            {
                foreach (var spriteRenderer in renderers)
                {
                    var color = spriteRenderer.color;
                    color.a = alpha;
                    spriteRenderer.color = color;
                }
            }));
        }
    }
}

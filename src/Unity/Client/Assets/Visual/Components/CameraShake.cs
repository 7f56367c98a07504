/*
 * Shakes the main camera each time the component is enabled. Every frame for duration seconds, the
 * camera is offset from its start position by a random point in a circle of radius amplitude. It
 * then restores the position and disables itself, so a later enable shakes again.
 */
using System.Collections;
using UnityEngine;

namespace Cs
{
    public class CameraShake : MonoBehaviour
    {
        [SerializeField] private float duration = 0.3f;
        [SerializeField] private float amplitude = 0.1f;

        private void OnEnable()
        {
            StartCoroutine(Shake());
        }

        private IEnumerator Shake()
        {
            var camera = Camera.main.transform;
            var origin = camera.position;

            for (var time = 0f; time < duration; time += Time.deltaTime)
            {
                var offset = Random.insideUnitCircle;
                camera.position = origin + new Vector3(offset.x * amplitude, offset.y * amplitude, 0f);
                yield return null;
            }

            camera.position = origin;
            enabled = false;
        }
    }
}

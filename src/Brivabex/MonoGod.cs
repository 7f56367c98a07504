/*
 * MonoBehaviour base that forwards Awake, Start and OnDestroy to overridable AwakeMe, StartMe and
 * DestroyMe, and runs an optional repeating timed update as a coroutine. A subclass starts it with
 * an interval and overrides TimedUpdate; the loop ends when TimedUpdate returns true.
 */
using System.Collections;
using Idle;
using UnityEngine;

namespace Brivabex
{
    public class MonoGod : MonoBehaviour
    {
        private Coroutine timedUpdate;

        private void Awake()
        {
            AwakeMe();
        }

        private void Start()
        {
            StartMe();
        }

        private void OnDestroy()
        {
            DestroyMe();
        }

        protected virtual void AwakeMe()
        {
        }

        protected virtual void StartMe()
        {
        }

        protected virtual void DestroyMe()
        {
        }

        protected virtual bool TimedUpdate()
        {
            return true;
        }

        protected void StartTimedUpdate(float interval)
        {
            // Stopping first keeps at most one loop running per object.
            StopTimedUpdate();
            timedUpdate = StartCoroutine(TimedUpdateCoroutine(interval));
        }

        protected void StopTimedUpdate()
        {
            if (timedUpdate != null)
            {
                StopCoroutine(timedUpdate);
                timedUpdate = null;
            }
        }

        private IEnumerator TimedUpdateCoroutine(float interval)
        {
            while (true)
            {
                // The first call comes after one full interval, not at start.
                yield return new WaitForSeconds(interval);

                if (TimedUpdate())
                {
                    // Clears the handle so a later StopTimedUpdate does nothing.
                    timedUpdate = null;
                    yield break;
                }
            }
        }

        public void Destroy()
        {
            Destroy(gameObject);
        }

        public T GetRequiredComponent<T>() where T : Component
        {
            // Delegates to a GameObject extension of the same name.
            return gameObject.GetRequiredComponent<T>();
        }
    }
}

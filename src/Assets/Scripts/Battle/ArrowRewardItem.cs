/*
 * Shows one arrow reward on screen and animates how it is collected. Init records the spawn time,
 * and for a timed reward it starts a countdown. The countdown drains the timer image, sets the
 * "TimeOver" animator trigger shortly before expiry, and then calls the reward's TimeOver
 * callback. Pick is a coroutine that plays the collect particle and then, depending on
 * reward.Name, removes the item at once or flies it to a target before destroying it. Flights
 * reparent the item under the enclosing Arrow, so the target is converted into that Arrow's local
 * UI space.
 */
using System;
using System.Collections;
using Idle.Data;
using Idle.Vis;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Idle.Battle {
    public class ArrowRewardItem : Brivabex.MonoGod {
        public Image Icon;
        [SerializeField]
        private Image timerImage;
        [SerializeField]
        private TextMeshProUGUI text;
        [SerializeField]
        private Animator animator;

        ArrowReward reward;
        float spawnTime;
        bool removeAnimationTriggered;

        /// <summary>
        /// Derived from the icon sprite's name, so items showing the same sprite report the same
        /// Id.
        /// </summary>
        public string Id => Icon.sprite.name;

        public void Init(ArrowReward reward) {
            this.reward = reward;
            spawnTime = Time.time;
            // A Timer of zero or less means no countdown: the timer image is hidden and no timed
            // update runs, so the item stays until Pick or Remove.
            if(reward.Timer > 0) {
                timerImage.enabled = true;
                StartTimedUpdate(0.01f);
            } else {
                timerImage.enabled = false;
            }
        }

        public void Remove() {
            StopTimedUpdate();
            Destroy();
        }

        public IEnumerator Pick() {
            StopTimedUpdate();
            // Names not listed here only stop the countdown; the item is neither hidden nor
            // destroyed.
            switch(reward.Name) {
            case "Attack":
            case "CoinArrowReward": {
                Remove();
                BattleVisual.Instance.effects.PlayCollectParticle(transform.position, true);
                yield break;
            }
            case "ResourceArrowReward": {
                Hide();
                BattleVisual.Instance.effects.PlayCollectParticle(transform.position, true);

                var resources = new Data.Resources();
                resources.Add(reward.Type, 2);

                // A viewport y of 1.3 lies above the top edge of the screen, so the item flies up
                // and out of view.
                yield return StartCoroutine(BetterPickWithFlyCoroutine(Camera.main.ViewportToWorldPoint(new Vector3(0.3f, 1.3f, 0))));

                Remove();
                yield break;
            }
            case "Artifact": {
                Hide();
                BattleVisual.Instance.effects.PlayCollectParticle(transform.position, true);
                // The artifact's target is the player unit whose Id equals reward.Type; the assert
                // reports a missing unit.
                var unit = BattleVisual.Instance.playerUnits.Find(x => x.Id == reward.Type);
                Dbg.Get().Assert(unit != null, "No Unit for artefact found " + reward.Type);
                yield return StartCoroutine(BetterPickWithFlyCoroutine(unit.transform.position));
                // The bump plays only after the flight coroutine has finished.
                unit.Components
                    .FindComponent<VisualEffectorComponent>("VisualEffector")
                    .PlayEffect("Bump");
                break;
            }
            }
        }

        protected override bool TimedUpdate() {
            // Example: spawned at 10 s with Timer 5 gives finalTime 15. The trigger fires once
            // after about 14.57 s. At 12.5 s the fill is 1 - 2.5 / 5 = 0.5.
            float finalTime = reward.Timer + spawnTime;
            if(!removeAnimationTriggered && Time.time > finalTime - 0.43333334f) {
                removeAnimationTriggered = true;
                animator.SetTrigger("TimeOver");
            }
            if(Time.time < finalTime) {
                // Mathf.Min caps the elapsed ratio at 1, so the fill never goes below 0.
                timerImage.fillAmount = 1 - Mathf.Min(1, (Time.time - spawnTime) / reward.Timer);
                return false;
            } else {
                if(reward.TimeOver != null) {
                    reward.TimeOver(reward);
                }
                return true;
            }
        }

        /// <summary>
        /// Moves the item to wPos using RelativeMoveAnimation and destroys it when the move ends. z
        /// is zeroed so the item stays on the UI plane.
        /// </summary>
        IEnumerator BetterPickWithFlyCoroutine(Vector3 wPos) {
            wPos.z = 0;

            // The reparenting must come before ToLocalPosition, which converts into
            // transform.parent's space. SetAsLastSibling draws the item above the Arrow's other
            // children.
            transform.parent = GetComponentInParent<Arrow>().transform;
            transform.SetAsLastSibling();
            transform.localScale *= 1.5f;
            text.enabled = false;
            var startPos = transform.localPosition;
            var endPos = ToLocalPosition(wPos);
            startPos.z = 0;
            endPos.z = 0;

            yield return StartCoroutine(GetComponent<Brivabex.RelativeMoveAnimation>().Move(startPos, endPos));

            Destroy();
        }

        /// <summary>
        /// Same flight as above, but with interpolation done here. The duration is 0.001 s per
        /// local unit, so a 500-unit trip takes 0.5 s.
        /// </summary>
        IEnumerator PickWithFlyCoroutine(Vector3 wPos) {
            wPos.z = 0;

            transform.parent = GetComponentInParent<Arrow>().transform;
            transform.SetAsLastSibling();
            transform.localScale *= 1.5f;
            text.enabled = false;
            float startTime = Time.time;
            var startPos = transform.localPosition;
            var endPos = ToLocalPosition(wPos);
            startPos.z = 0;
            endPos.z = 0;

            var dist = startPos - endPos;
            float duration = dist.magnitude * 0.001f;

            yield return StartCoroutine(Brivabex.VisualUtils.Iterate(startPos, endPos, duration, position => {
                transform.localPosition = position;
            }));

            Destroy();
        }

        /// <summary>
        /// Goes from world space to screen space through the main camera, then into the parent
        /// RectTransform's local space. The Vector2 result comes back with z = 0.
        /// </summary>
        Vector3 ToLocalPosition(Vector3 wPos) {
            Vector3 screenPos = Camera.main.WorldToScreenPoint(wPos);
            Vector2 localPos = Vector2.zero;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(transform.parent as RectTransform, screenPos, Camera.main, out localPos);
            return localPos;
        }

        /// <summary>
        /// The Icon stays visible, so the item can still be seen during its flight.
        /// </summary>
        private void Hide() {
            timerImage.enabled = false;
            text.enabled = false;
        }

        void OnRemoveAnimationFinished() {
        }
    }
}

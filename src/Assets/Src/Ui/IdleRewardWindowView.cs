/*
 * Presents the idle reward window. It holds two texts, a collect button and a container for reward
 * items, and re-raises button clicks as CollectClicked. Items passed to AddRewardItem start
 * hidden, and PlayRewardPlacementAnimation reveals them one at a time after an initial delay.
 * Close only fires the animator's "close" trigger.
 */
using System;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.Events;

namespace Idle.Ui
{
    public class IdleRewardWindowView : Brivabex.MonoGod
    {
        [SerializeField] private TextMeshProUGUI idleText;
        [SerializeField] private TextMeshProUGUI stagesText;
        [SerializeField] private Brivabex.Ui.CmButton collectButton;
        [SerializeField] private float initialPlacementDelay;
        [SerializeField] private float rewardPlacementDelay;
        [SerializeField] private Transform rewardContainer;

        private Animator animator;

        public event Action CollectClicked;

        protected override void AwakeMe()
        {
            animator = GetRequiredComponent<Animator>();

            collectButton.onClick.AddListener(HandleCollectButton);
        }

        public void SetIdleText(string text)
        {
            idleText.text = text;
        }

        public void SetStagesText(string text)
        {
            stagesText.text = text;
        }

        public void AddRewardItem(IdleRewardItem item)
        {
            item.transform.SetParent(rewardContainer);
            item.transform.localScale = Vector3.one;
            // The item stays hidden until the placement coroutine activates it.
            item.gameObject.SetActive(false);
        }

        public IEnumerator PlayRewardPlacementAnimation()
        {
            yield return new WaitForSeconds(initialPlacementDelay);

            // Every child of the container is revealed in sibling order, including children not
            // added through this class. With a 0.5 initial delay and a 0.2 step, three items
            // appear at 0.5, 0.7 and 0.9 seconds, and one more step is waited after the last.
            for(int i = 0; i < rewardContainer.childCount; i++)
            {
                rewardContainer.GetChild(i).gameObject.SetActive(true);

                yield return new WaitForSeconds(rewardPlacementDelay);
            }
        }

        private void HandleCollectButton()
        {
            // No subscriber means the click is ignored.
            if (CollectClicked != null)
            {
                CollectClicked();
            }
        }

        public void Close()
        {
            animator.SetTrigger("close");
        }
    }
}

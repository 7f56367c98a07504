/*
 * Draws the wave strip for the current stage and moves an arrow over the current wave. On each
 * fight start a coroutine looks up progression for that fight index, labels the current and next
 * stage, and resizes the pool of WaveItem children to the stage's wave count. It marks each item
 * as boss or normal and as reached. After one frame it snaps or slides the arrow, then stores the
 * fight index for the next call to compare against.
 */
using System.Collections;
using System.Collections.Generic;
using Brivabex;
using Brivabex.Sl;
using Idle.Data;
using TMPro;
using UnityEngine;

namespace Idle.Ui
{
    public class WaveProgression : Brivabex.MonoGod
    {
        [SerializeField] private TextMeshProUGUI currentStageText;
        [SerializeField] private TextMeshProUGUI nextStageText;
        [SerializeField] private WaveItem waveItemPrefab;
        [SerializeField] private GameObject arrow;
        [SerializeField] private StageUiVisibilityController visibilityController;

        private List<WaveItem> waveItems;
        /// <summary>
        /// -1 means no fight has been shown yet, which forces the first arrow placement to snap.
        /// </summary>
        private int currentFightIndex = -1;

        protected override void AwakeMe()
        {
            waveItems = new List<WaveItem>();
        }

        public void SetVisible(bool visible)
        {
        }

        public void HandleFightFinished(int fightIndex)
        {
        }

        public void HandleFightStarted(int fightIndex)
        {
            StartCoroutine(UpdateStateCoroutine(fightIndex));
        }

        IEnumerator UpdateStateCoroutine(int fightIndex)
        {
            ProgressionInfo progressionNew = Root.Instance.Session.Helper.GetProgressionInfo(fightIndex);

            UpdateItems(progressionNew, fightIndex);

            visibilityController.SetVisible(progressionNew.StageIndex > 0);

            // Arrow placement reads the items' localPosition, so it runs a frame after items are
            // spawned or reordered.
            yield return 0;

            // The arrow snaps on the first call or on a jump of more than one fight; for example,
            // 4 to 7 snaps, while 4 to 5 can animate.
            if (currentFightIndex == -1 || Mathf.Abs(currentFightIndex - fightIndex) > 1)
            {
                SetArrowToPosition(Root.Instance.Session.Helper.GetProgressionInfo(fightIndex).WaveIndex);
            }
            else if (fightIndex != currentFightIndex)
            {
                ProgressionInfo progressionOld = Root.Instance.Session.Helper.GetProgressionInfo(currentFightIndex);
                
                // After a stage change the old wave index refers to the previous stage's strip, so
                // the arrow snaps instead of sliding. A backward step within a stage slides
                // backward.
                if (progressionNew.StageIndex > progressionOld.StageIndex)
                {
                    SetArrowToPosition(progressionNew.WaveIndex);
                }
                else
                {
                    StartCoroutine(MoveArrow(progressionOld.WaveIndex, progressionNew.WaveIndex));
                }   
            }

            currentFightIndex = fightIndex;
        }

        private void UpdateItems(Data.ProgressionInfo progression, int fightIndex)
        {
            int stages = Root.Instance.Session.Helper.GetStagesCount();

            currentStageText.text = progression.StageIndex.ToString();
            // The next label shows StageIndex + 1 when that stage exists, otherwise the STR_END
            // text; with 10 stages, index 9 shows the end text.
            nextStageText.text = progression.StageIndex + 1 < stages ? (progression.StageIndex + 1).ToString() : Root.Instance.Services.Resolve<IText>().GetText("STR_END");

            UpdateWaveItems(progression, fightIndex);
        }

        private void UpdateWaveItems(Data.ProgressionInfo progression, int fightIndex)
        {
            // Surplus items are removed from the end. A negative count skips the loop.
            int itemsToDestroy = waveItems.Count - progression.WavesCount;

            for(int i = 0; i < itemsToDestroy; i++)
            {
                waveItems[waveItems.Count - 1].Destroy();
                waveItems.RemoveAt(waveItems.Count - 1);
            }

            IResource resourceManager = Root.Instance.Services.Resolve<IResource>();

            // Missing items are appended up to WavesCount, so after both loops the list length
            // equals WavesCount.
            int itemsToSpawn = progression.WavesCount - waveItems.Count;

            for(int i = 0; i < itemsToSpawn; i++)
            {
                WaveItem waveItem = resourceManager.MakeInstance(waveItemPrefab);
                waveItem.transform.SetParent(transform);
                waveItem.transform.localScale = Vector3.one;
                waveItem.transform.SetLocalPositionZ(0f);
                waveItems.Add(waveItem);
            }

            for (int i = 0; i < waveItems.Count; i++)
            {
                // Item i stands for fight FirstFightIndex + i, so that index must lie within
                // World.Fights.
                Fight fight = Root.Instance.Session.World.Fights[progression.FirstFightIndex + i];
                // Items take sibling slots from 1 upward in list order, leaving slot 0 to
                // whichever child is first.
                waveItems[i].transform.SetSiblingIndex(i + 1);
                // Fights up to and including the current one are marked selected; with
                // FirstFightIndex 10 and fight 12, items 0 to 2 are selected.
                waveItems[i].SetType(fight.FightType, progression.FirstFightIndex + i <= fightIndex);
            }
        }

        private void SetArrowToPosition(int wave)
        {
            // wave must be a valid index into waveItems.
            float posX = waveItems[wave].transform.localPosition.x;
            arrow.transform.SetLocalPositionX(posX);
        }

        IEnumerator MoveArrow(int fromWave, int toWave)
        {
            float startPosX = waveItems[fromWave].transform.localPosition.x;
            float endPosX = waveItems[toWave].transform.localPosition.x;

            // The arrow's x is interpolated between the two items' positions through
            // VisualUtils.Iterate, with a duration argument of 0.2.
            yield return StartCoroutine(VisualUtils.Iterate(startPosX, endPosX, .2f, posX =>
            {
                arrow.transform.SetLocalPositionX(posX);
            }));
        }
    }
}

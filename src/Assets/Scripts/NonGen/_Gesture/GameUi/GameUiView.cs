/*
 * Renders the battle HUD: coin total, kill counter, boss HP bar and timer, team DPS, enemy name
 * and the fight buttons. It also re-raises button clicks as plain C# events for the controller.
 * Large numbers pass through NumberUtils.ConvertToSuffixNotation before display. The HP bar is
 * sized by width relative to the width captured in AwakeMe, so the fill must be at full width when
 * the view awakes. Coin increases are animated by a coroutine that waits behind any count already
 * running.
 */
using Brivabex;
using Brivabex.Sl;
using Brivabex.Ui;
using Idle;
using System;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Idle.Gesture
{
    public class GameUiView : MonoGod
    {
        [SerializeField] Animator dummyKilledBumText;
        [SerializeField] TextMeshProUGUI coinsText;
        [SerializeField] TextMeshProUGUI killedText;
        [SerializeField] TextMeshProUGUI hpText;
        [SerializeField] GameObject killedGo;
        [SerializeField] GameObject hpGo;
        [SerializeField] TextMeshProUGUI totalDpsText;
        [SerializeField] Image hpBarFill;
        [SerializeField] CmButton exitButton;
        [SerializeField] CmButton unitsButton;
        [SerializeField] CmButton statsButton;
        [SerializeField] CmButton hireButton;
        [SerializeField] CmButton leaveFightButton;
        [SerializeField] CmButton fightBossButton;
        [SerializeField] Animator hpBarAnimator;
        [SerializeField] Animator coinIconAnimator;


        [SerializeField] Image bossFightTimerFill;
        [SerializeField] GameObject bossFightTimerGo;
        [SerializeField] TextMeshProUGUI bossFightTimerTimeLeft;
        [SerializeField] TextMeshProUGUI enemyNameText;
        [SerializeField] GameObject fightBossContainer;

        /// <summary>
        /// Full bar width read in AwakeMe; SetBossHP scales it by the current/total ratio.
        /// </summary>
        float hpBarOriginalWidth;
        /// <summary>
        /// True while an AddCoinsCoroutine is counting; later coroutines wait until it is cleared.
        /// </summary>
        bool addingCoins = false;
        IText textManager;

        public event Action OptionsButtonClicked;
        public event Action UnitsButtonClicked;
        public event Action LeaveFightClicked;
        public event Action StartBossFightClicked;
        public event Action HireButtonClicked;
        public event Action StatsButtonClicked;

        /// <summary>
        /// Button listeners are added once; each click handler raises its event only if something
        /// is subscribed.
        /// </summary>
        protected override void AwakeMe()
        {
            exitButton.onClick.AddListener(HandleExitButtonClick);
            unitsButton.onClick.AddListener(HandleUnitsButtonClick);
            fightBossButton.onClick.AddListener(HandleStartBossFightClick);
            leaveFightButton.onClick.AddListener(HandleLeaveFightClick);
            hireButton.onClick.AddListener(HireButtonClick);
            statsButton.onClick.AddListener(StatsButtonClick);
            textManager = Root.Instance.Services.Resolve<IText>();
            hpBarOriginalWidth = hpBarFill.rectTransform.sizeDelta.x;
        }

        public void PlayCoinBump()
        {
            coinIconAnimator.SetTrigger("play");
        }

        public void SetCoins(double coins)
        {
            coinsText.text = NumberUtils.ConvertToSuffixNotation(coins, false, 2);
        }

        /// <summary>
        /// Each call starts its own coroutine; calls made during a running count wait their turn,
        /// so rapid gains animate one after another in order.
        /// </summary>
        public void AddCoins(double startValue, double endValue)
        {
            StartCoroutine(AddCoinsCoroutine(startValue, endValue));
        }

        public void PlayKilledDummyBump()
        {
            dummyKilledBumText.SetTrigger("Bump");
        }

        public void SetKilled(int current, int total)
        {
            killedText.text = current + "/" + total;
        }

        public void SetEnemyName(string name)
        {
            enemyNameText.text = name;
        }

        /// <summary>
        /// Width is current/total times the original width; for example, 750 of 1000 on a 400-unit
        /// bar gives 300. A total of zero divides by zero in double arithmetic, so the width is not
        /// a finite number.
        /// </summary>
        public void SetBossHP(double current, double total)
        {
            Vector2 newSize = hpBarFill.rectTransform.sizeDelta;
            newSize.x = (float)(current / total) * hpBarOriginalWidth;
            hpBarFill.rectTransform.sizeDelta = newSize;
            hpText.text = NumberUtils.ConvertToSuffixNotation(current, false, 1);
        }

        /// <summary>
        /// fillAmount is current/total, so 15 of 60 gives 0.25. The label rounds current to at
        /// least two digits, so 7.4 shows "07".
        /// </summary>
        public void SetBossTimer(double current, double total)
        {
            bossFightTimerFill.fillAmount = (float)(current/total);
            bossFightTimerTimeLeft.SetText(string.Format("{0:00}", current));
        }

        public void SetTotalDps(double dps)
        {
            totalDpsText.text = NumberUtils.ConvertToSuffixNotation(dps, true, 2);
        }

        public void ShowMainHpBar()
        {
            hpBarAnimator.SetTrigger("Show");
        }

        public void HideMainHpBar()
        {
            hpBarAnimator.SetTrigger("Hide");
        }

        public void SetKilledContainerActive(bool active)
        {
            killedGo.SetActive(active);
        }

        public void SetHpContainerActive(bool active)
        {
            hpGo.SetActive(active);
        }

        /// <summary>
        /// Every toggle resets the countdown by clearing the text and refilling the bar, so a new
        /// boss fight starts from a full bar.
        /// </summary>
        public void SetBossFightTimerBarActive(bool active)
        {
            bossFightTimerTimeLeft.text = string.Empty;
            bossFightTimerGo.SetActive(active);
            bossFightTimerFill.fillAmount = 1.0f;
        }

        public void SetLeaveFightButtonActive(bool active)
        {
            leaveFightButton.gameObject.SetActive(active);
        }

        public void SetStartBossFightButtonActive(bool active)
        {
            fightBossContainer.SetActive(active);
        }

        /// <summary>
        /// Waits one frame at a time until no other count is running, then takes the flag. It runs
        /// Brivabex.Utils.Iterate from start to end with 0.1f, writing each value through SetCoins,
        /// and releases the flag when done.
        /// </summary>
        IEnumerator AddCoinsCoroutine(double startValue, double endValue)
        {
            while (addingCoins)
            {
                yield return 0;
            }

            addingCoins = true;
            yield return StartCoroutine(Brivabex.Utils.Iterate(startValue, endValue, 0.1f,
                value => SetCoins(value)));

            addingCoins = false;
        }

        /// <summary>
        /// The exit button raises OptionsButtonClicked, which the controller maps to the options
        /// window.
        /// </summary>
        void HandleExitButtonClick()
        {
            if (OptionsButtonClicked != null)
            {
                OptionsButtonClicked();
            }
        }

        void HandleUnitsButtonClick()
        {
            if (UnitsButtonClicked != null)
            {
                UnitsButtonClicked();
            }
        }

        void HandleLeaveFightClick()
        {
            if (LeaveFightClicked != null)
            {
                LeaveFightClicked();
            }
        }

        void HandleStartBossFightClick()
        {
            if (StartBossFightClicked != null)
            {
                StartBossFightClicked();
            }
        }

        void HireButtonClick()
        {
            if (HireButtonClicked != null)
            {
                HireButtonClicked();
            }
        }

        void StatsButtonClick()
        {
            if (StatsButtonClicked != null)
            {
                StatsButtonClicked();
            }
        }
    }
}

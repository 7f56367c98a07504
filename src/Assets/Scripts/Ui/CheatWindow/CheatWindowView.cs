/*
 * Debug window for cheats. It exposes the fight index input as text, and every frame copies the
 * slider value into Time.timeScale and shows it with one decimal. Moving the slider therefore
 * changes game speed at once, and HandleResetSpeed restores normal speed by setting the slider to
 * 1.
 */
using System;
using Brivabex;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Idle.Ui
{
    public class CheatWindowView : MonoGod
    {
        [SerializeField]
        private InputField inputField;

        [SerializeField]
        private Slider slider;

        [SerializeField]
        private TextMeshProUGUI sliderValue; 

        private Animator animator;
        
        protected override void AwakeMe()
        {
            animator = GetRequiredComponent<Animator>();
        }

        public string GetFightInputFieldValue()
        {
            // Returns the raw input text without parsing it, so callers have to handle text that
            // is not a number.
            return inputField.text;
        }

        public void SetFightInputFieldValue(int fightIndex)
        {
            inputField.text = fightIndex.ToString();
        }

        public void HandleResetSpeed()
        {
            slider.value = 1f;
        }

        private void Update()
        {
            UnityEngine.Time.timeScale = slider.value;
            sliderValue.text = slider.value.ToString("0.0"); 
        }

        public event Action CollectClicked;

        public void Close()
        {
            animator.SetTrigger("close");
        }
    }
}

/*
 * Holds one reward entry's icon and counter widgets, and lets callers replace the sprite and the
 * text directly.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Idle.Ui
{
    public class IdleRewardItem : Brivabex.MonoGod
    {
        [SerializeField] private Image icon;
        [SerializeField] private TextMeshProUGUI counter;

        public void SetIcon(Sprite sprite)
        {
            icon.sprite = sprite;
        }

        public void SetCounter(string text)
        {
            counter.text = text;
        }
    }
}

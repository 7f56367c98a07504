/*
 * Shows the survey window: a title, a container holding the question items, and a close animation
 * started through an animator trigger. The close button does not close the window by itself; it
 * only raises CloseButtonClicked so a controller decides what to do.
 */
using System;
using Brivabex.Sl;
using Brivabex.Ui;
using Idle.Data;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace Idle.Ui {
	public class SurveyWindowView : Brivabex.MonoGod
	{

		public event Action CloseButtonClicked;

		[SerializeField] private CmButton closeButton;
		[SerializeField] private CmButton submitButton;
		[SerializeField] private TextMeshProUGUI titleText;
		[SerializeField] private Transform content;

		private Animator animator;
		
		protected override void AwakeMe()
		{
			animator = GetRequiredComponent<Animator>();
			closeButton.onClick.AddListener(HandleCloseButton);
		}

		public void Close()
		{
			animator.SetTrigger("close");
		}
		
		public void SetTitle(string text)
		{
			titleText.text = text;
		}

		public void AddSurveyItem(GameObject item)
		{
			item.transform.SetParent(content);
			item.transform.localScale = Vector3.one;
			// Moving the submit button to the end after each added item keeps it behind every
			// question in the container's child order.
			submitButton.transform.SetAsLastSibling();
		}

		private void HandleCloseButton()
		{
			CloseButtonClicked?.Invoke();
		}
	}
}

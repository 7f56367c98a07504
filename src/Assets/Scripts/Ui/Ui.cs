/*
 * Holds a UI object that survives scene loads and is reachable through a static property; its
 * loading show and hide methods are empty.
 */
using Brivabex.Sl;
using Idle.Data;
using Idle.User;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Random = UnityEngine.Random;
using System;
using UnityEngine.Analytics;
using UnityEngine.EventSystems;
using UnityEngine.Rendering;
using Brivabex.Ui;

namespace Idle.Ui {
	public class Ui : Brivabex.MonoGod
	{
		public static Ui Instance { get; private set; }

		protected override void AwakeMe()
		{
			// Each AwakeMe call replaces Instance with the newest object.
			Ui.Instance = this;
			DontDestroyOnLoad(this.gameObject);
		}

		public void ShowLoading()
		{
		}

		public void HideLoading()
		{
		}

	}
}

using Cm.Ms;
using Cm.Sl;
using Com.CommonMethods;
using Doozy.Engine;
using Doozy.Engine.Progress;
using EasyAnalytics;
using Idle.Data;
using Idle.User;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Random = UnityEngine.Random;
using DG.Tweening;
using I2.Loc;
using System;
using Cm.Ms.Utils;
using Cm.Data.Survey;
using Cm.Sl.Analytics;
using Cm.Ui;
using Cm.Utils.Extensions;
using Idle.Data.ScriptableObjects;
using Idle.Fe;
using Idle.Fe.Maps;
using Idle.Utils;
using UnityEngine.Analytics;
using UnityEngine.EventSystems;
using UnityEngine.Rendering;
using UnityEngine.Rendering.PostProcessing;
using Cm.Ui.Toast;
using EasyMobile;
using Idle.Fe.BossMode;

namespace Idle.Ui {
	public class Ui : Brivabex.MonoGod
	{
		public static Ui Instance { get; private set; }

		protected override void AwakeMe()
		{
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

/*
 * Creates and runs a survey window. Static Show loads the window prefab, instantiates it, calls
 * Init with the survey and places it under a Canvas. Init subscribes to the view's close event and
 * the survey controller's submit event, sets the title, and adds each item the controller builds
 * to the view. On submit, the replies are sent as an analytics custom event keyed by question id,
 * the player's custom data is flagged, and the window closes.
 */
using System;
using System.Collections.Generic;
using Cm.Data.Survey;
using Brivabex.Sl;
using Brivabex.Ui;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;

namespace Idle.Ui
{
	[RequireComponent(typeof(SurveyWindowView))]
	public class SurveyWindowController : Brivabex.MonoGod
	{

		[SerializeField] private SurveyWindowView view;
		[SerializeField] private SurveyController surveyController;

		private IText textManager;
		private IResource resManager;

		protected override void AwakeMe()
		{
			this.textManager = Root.Instance.Services.Resolve<IText>();
			this.resManager = Root.Instance.Services.Resolve<IResource>();
		}

		public static void Show(Survey survey)
		{
			var prefab = Root.Instance.Services.Resolve<IResource>().Load<GameObject>("Prefabs/Ui/SurveyWindow");
			var contentGo = Root.Instance.Services.Resolve<IResource>().MakeInstance(prefab);
			
			contentGo.GetComponent<SurveyWindowController>().Init(survey);
			
			// The window goes under whichever Canvas FindObjectOfType returns, and is moved last
			// among that Canvas's children so it draws above the ones before it.
			var parent = UnityEngine.Object.FindObjectOfType<Canvas>();
			contentGo.transform.SetParent(parent.transform);
			contentGo.transform.SetAsLastSibling();
			contentGo.transform.localPosition = Vector3.zero;
			contentGo.transform.localScale = Vector3.one;
			
			(contentGo.transform as RectTransform).offsetMax = Vector3.one;
			(contentGo.transform as RectTransform).offsetMin = Vector3.zero;
		}

		public void Init(Survey survey)
		{
			this.view.CloseButtonClicked += this.HandleClose;
			this.surveyController.SubmitAction += this.HandleSubmit;

			this.view.SetTitle(this.textManager.GetText("STR_HELP_US_IMPROVE"));
			var items = this.surveyController.InitSurvey(survey, this.textManager, this.resManager);
			items.ForEach(x => this.view.AddSurveyItem(x.gameObject));
		}

		void HandleClose()
		{
			view.Close();
		}
		
		void HandleSubmit(SurveyResult result)
		{
			var dict = new Dictionary<string, object>();

			for (var i = 0; i < result.Replies.Count; i++)
			{
				// If two replies share a QuestionId, Add throws, so the event is not sent and the
				// window stays open.
				dict.Add(result.Replies[i].QuestionId, result.Replies[i].Answer);
			}

			AnalyticsEvent.Custom("survey_submit", dict);
            // The flag is the string "true" under this exact key; any code that reads it must
            // match both the spelling and the value.
            Root.Instance.Session.Player.CustomData["survey_submited"] = "true";
			view.Close();
		}
	}
}

/*
 * Builds one SurveyItem per question and enables submit only while every item has an answer;
 * submitting raises SubmitAction with each question's id and answer.
 */
using System;
using System.Collections.Generic;
using Brivabex;
using Brivabex.Sl;
using Brivabex.Ui;
using UnityEngine;

namespace Cm.Data.Survey
{
	public class SurveyController : MonoGod
	{
		public event Action<SurveyResult> SubmitAction;

		[SerializeField] private SurveyItem itemPrefab;
		[SerializeField] private CmButton submitButton;

		private readonly List<SurveyItem> items = new List<SurveyItem>();

		protected override void AwakeMe()
		{
			// Uses Unity's onClick, which fires only while the button is interactable.
			this.submitButton.onClick.AddListener(this.HandleSubmit);
		}

		public List<SurveyItem> InitSurvey(Survey survey, IText text, IResource resource)
		{
			foreach (var question in survey.Questions)
			{
				// Instances are not parented here; the returned list lets the caller place them.
				var item = resource.MakeInstance(this.itemPrefab);
				item.Init(question, text, resource);
				item.AnswerChanged += this.HandleAnswerChanged;
				// Items accumulate, so a second InitSurvey adds to the first set.
				this.items.Add(item);
			}

			// Sets the initial state: disabled until answered, or enabled at once when there are
			// no questions, since TrueForAll on an empty list is true.
			this.HandleAnswerChanged();
			return this.items;
		}

		void HandleAnswerChanged()
		{
			this.submitButton.interactable = this.items.TrueForAll(x => x.Answer != null);
		}

		void HandleSubmit()
		{
			var result = new SurveyResult
			{
				Replies = this.items.ConvertAll(x => new SurveyResult.Reply { QuestionId = x.QuestionId, Answer = x.Answer })
			};
			this.SubmitAction?.Invoke(result);
		}
	}
}

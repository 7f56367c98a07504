/*
 * One survey question: shows its text, creates a toggle per answer under this object and keeps
 * Answer as the chosen answer text, or null when none is chosen. Every toggle change raises
 * AnswerChanged so the controller can recheck submit.
 */
using System;
using System.Collections.Generic;
using Brivabex;
using Brivabex.Sl;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Cm.Data.Survey
{
	public class SurveyItem : MonoGod
	{
		public event Action AnswerChanged;

		[SerializeField] private TextMeshProUGUI questionText;
		[SerializeField] private Toggle answerPrefab;

		private readonly List<Toggle> answers = new List<Toggle>();

		public string QuestionId { get; private set; }

		public string Answer { get; private set; }

		public void Init(Survey.Question question, IText text, IResource resource)
		{
			this.QuestionId = question.Id;
			this.name = question.Id;
			this.questionText.text = text.GetNonCapitalizedText(question.Text);

			for (var i = 0; i < question.Answers.Count; i++)
			{
				var answer = question.Answers[i];
				var toggle = resource.MakeInstance(this.answerPrefab);
				// Names are 1-based, e.g. q1-1, q1-2.
				toggle.name = question.Id + "-" + (i + 1);
				toggle.GetComponentInChildren<TextMeshProUGUI>().text = text.GetNonCapitalizedText(answer);
				toggle.transform.SetParent(this.transform);
				// The lambda captures this iteration's toggle and answer, as both are declared
				// inside the loop.
				toggle.onValueChanged.AddListener(on => this.HandleAnswer(toggle, answer, on));
				this.answers.Add(toggle);
			}
		}

		void HandleAnswer(Toggle toggle, string answer, bool on)
		{
			if (on)
			{
				this.Answer = answer;
				// Turning other toggles off re-enters HandleAnswer with on false; their answers
				// differ from Answer, so the new choice stays.
				this.answers.ForEach(x => x.isOn = x == toggle);
			}
			else if (this.Answer == answer)
			{
				// Cleared only when the toggle turned off holds the current answer.
				this.Answer = null;
			}

			this.AnswerChanged?.Invoke();
		}
	}
}

/*
 * Submitted survey replies, each a question id and its answer.
 */
using System.Collections.Generic;

namespace Cm.Data.Survey
{
	public class SurveyResult
	{
		public List<Reply> Replies;

		public class Reply
		{
			public string QuestionId;
			public object Answer;
		}
	}
}

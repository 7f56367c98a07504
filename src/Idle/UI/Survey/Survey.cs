/*
 * Survey data: an id and questions, each with an id, a text key and answer keys.
 */
using System.Collections.Generic;

namespace Cm.Data.Survey
{
	public class Survey
	{
		public string Id;
		public List<Question> Questions;

		public class Question
		{
			public string Id;
			public string Text;
			public List<string> Answers;
		}
	}
}

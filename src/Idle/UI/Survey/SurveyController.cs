using System;
using System.Collections.Generic;
using Brivabex;
using Brivabex.Sl;
using UnityEngine;

namespace Cm.Data.Survey
{
    public class SurveyController : MonoGod
    {
        public event Action<SurveyResult> SubmitAction;

        public List<MonoGod> InitSurvey(Survey survey, IText text, IResource resource)
        {
            throw new NotImplementedException("issue 8");
        }
    }
}

/*
 * Tutorial step that hides the highlight circle through Tools and ends immediately.
 */
using System.Collections;

namespace Idle.Tutorial
{
    public class HideHighlight : CustomAction
    {
        public HideHighlight(Tools tools) : base(tools)
        {
        }

        public override IEnumerator Start()
        {
            tools.HideCircle();
            yield break;
        }
    }
}

/*
 * Tutorial step that hides the Tools arrow and ends immediately.
 */
using System.Collections;

namespace Idle.Tutorial
{
    public class HideArrow : CustomAction
    {
        public HideArrow(Tools tools) : base(tools)
        {
        }

        public override IEnumerator Start()
        {
            tools.HideArrow();
            yield break;
        }
    }
}

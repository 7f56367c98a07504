/*
 * Tutorial step that runs the dialog's Close coroutine on Tools and finishes only once closing
 * completes.
 */
using System.Collections;

namespace Idle.Tutorial
{
    public class HideDialog : CustomAction
    {
        public HideDialog(Tools tools) : base(tools)
        {
        }

        public override IEnumerator Start()
        {
            yield return tools.StartCoroutine(tools.Dialog.Close());
        }
    }
}

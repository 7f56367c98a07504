/*
 * Two tutorial steps that look up a GameObject by name through Tools and set its CmButton active
 * state, false for DisableButton and true for EnableButton.
 */
using Brivabex.Ui;
using System.Collections;
using UnityEngine;

namespace Idle.Tutorial
{
    public class DisableButton : CustomAction
    {
        private readonly string buttonName;

        public DisableButton(string buttonName, Tools tools) : base(tools)
        {
            this.buttonName = buttonName;
        }

        public override IEnumerator Start()
        {
            GameObject button = tools.Find(buttonName);
            // A missing name triggers the debug assertion, and the null check then lets the step
            // finish without effect instead of throwing.
            Dbg.Get().Assert(button != null, "No such GameObject with name found " + buttonName);
            if (button != null)
            {
                button.GetRequiredComponent<CmButton>().SetActive(false);
            }
            // Ends immediately with no waiting, so a sequence awaiting this step moves straight
            // on.
            yield break;
        }
    }

    public class EnableButton : CustomAction
    {
        private readonly string buttonName;

        public EnableButton(string buttonName, Tools tools) : base(tools)
        {
            this.buttonName = buttonName;
        }

        public override IEnumerator Start()
        {
            GameObject button = tools.Find(buttonName);
            Dbg.Get().Assert(button != null, "No such GameObject with name found " + buttonName);
            if (button != null)
            {
                button.GetRequiredComponent<CmButton>().SetActive(true);
            }
            yield break;
        }
    }
}

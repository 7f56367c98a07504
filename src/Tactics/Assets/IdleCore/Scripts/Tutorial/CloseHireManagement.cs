/*
 * Tutorial step that closes the HireManagementController returned by FindObjectOfType and finishes
 * in the same step it starts.
 */
using System.Collections;
using Idle.Ui;
using UnityEngine;

namespace Idle.Tutorial
{
    public class CloseHireManagement : CustomAction
    {
        public CloseHireManagement(Tools tools) : base(tools)
        {
        }

        public override IEnumerator Start()
        {
            Object.FindObjectOfType<HireManagementController>().Close();
            yield break;
        }
    }
}

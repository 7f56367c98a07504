/*
 * Base for tutorial steps: each keeps the Tools reference and runs as an enumerator coroutine.
 */
using System.Collections;
using UnityEngine;

namespace Idle.Tutorial
{
    public abstract class CustomAction
    {
        protected Tools tools;

        public CustomAction(Tools tools)
        {
            this.tools = tools;
        }

        public abstract IEnumerator Start();
    }
}

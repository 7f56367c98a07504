/*
 * Base for tutorial triggers. Activate stores the tools and the callback and then calls Register.
 * Subclasses call HandleTrigger, which unregisters before invoking the callback.
 */
using System;

namespace Idle.Tutorial
{
    public abstract class Trigger
    {
        protected Action Triggered { get; private set; }

        protected Tools Tools { get; private set; }

        public void Activate(Tools tools, Action triggered)
        {
            this.Tools = tools;
            this.Triggered = triggered;
            this.Register();
        }

        protected abstract void Register();

        protected abstract void Unregister();

        protected void HandleTrigger()
        {
            this.Unregister();
            this.Triggered();
        }
    }
}

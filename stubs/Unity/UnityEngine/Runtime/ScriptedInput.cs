// Stand-in for Unity: the input frames queued by the host and applied one per Engine.Step.
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class ScriptedInput
    {
        internal const float ScreenWidth = 1080f;
        internal const float ScreenHeight = 1920f;
        private const int SwipeFrames = 5;

        private static readonly Queue<InputFrame> Queue = new Queue<InputFrame>();

        internal static InputFrame Current { get; private set; } = new InputFrame();

        internal static bool Pending
        {
            get { return Queue.Count > 0; }
        }

        internal static void Swipe(float dx)
        {
            var start = new Vector2(ScreenWidth / 2f, ScreenHeight / 2f);
            for (int i = 0; i < SwipeFrames; i++)
            {
                var position = new Vector2(start.x + dx * i / (SwipeFrames - 1), start.y);
                var phase = i == 0 ? TouchPhase.Began : i == SwipeFrames - 1 ? TouchPhase.Ended : TouchPhase.Moved;
                Queue.Enqueue(new InputFrame
                {
                    touches = new[] { new Touch(0, position, phase) },
                    mousePosition = position,
                    mouseUp = i == SwipeFrames - 1
                });
            }
        }

        internal static void Tap(GameObject target, Vector3 screenPoint)
        {
            Queue.Enqueue(new InputFrame { mousePosition = screenPoint, downTarget = target });
            Queue.Enqueue(new InputFrame { mousePosition = screenPoint, mouseUp = true, upTarget = target });
        }

        internal static void Apply()
        {
            var previous = Current;
            Current = Queue.Count > 0 ? Queue.Dequeue() : new InputFrame { mousePosition = previous.mousePosition };
            // The target gets OnMouseDown and OnMouseUp directly, with no raycast. Unity sends
            // these only to an object whose Collider lies under the mouse.
            Send(Current.downTarget, "OnMouseDown");
            Send(Current.upTarget, "OnMouseUp");
        }

        internal static void Reset()
        {
            Queue.Clear();
            Current = new InputFrame();
        }

        private static void Send(GameObject target, string message)
        {
            if (Object.IsNull(target) || target.isTemplate || !target.activeInHierarchy)
            {
                return;
            }

            foreach (var component in target.components.ToArray())
            {
                if (component is MonoBehaviour behaviour && behaviour.awoken && !behaviour.destroyed)
                {
                    Messages.Send(behaviour, message);
                }
            }
        }
    }
}

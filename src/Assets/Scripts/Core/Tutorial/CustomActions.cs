/*
 * Tutorial steps, each one a coroutine that works through a shared Tools instance handed to the
 * base constructor. Constructor arguments are only stored, and nothing happens until Start runs.
 * Each Start does one of three things: it writes a flag on the scene's BattleState overriders,
 * forwards to a Tools helper, or toggles an object found by name. Then it ends at once with yield
 * break. ShowDialog is the exception: it yields the dialog coroutine started on Tools, so that
 * step lasts until the dialog finishes.
 */
using Idle.User;
using Idle.Vis;
using System.Collections;
using UnityEngine;

namespace Idle.Tutorial
{
    public class HideObject : CustomAction
    {
        private string objectName;

        public HideObject(string objectName, Tools tools)
            : base(tools)
        {
            this.objectName = objectName;
        }

        public override IEnumerator Start()
        {
            // Tools.Find checks its registered list before the scene, so a registered object can
            // be found even when inactive. The null check stops SetActive from being called on a
            // missing object if execution continues past the assert.
            var go = tools.Find(this.objectName);
            Dbg.Get().Assert(go != null, "No such GameObject with name found " + this.objectName, true);

            if (go != null)
            {
                go.SetActive(false);
            }

            yield break;
        }
    }

    public class HideSwipeAnim : CustomAction
    {
        public HideSwipeAnim(Tools tools)
            : base(tools)
        {
        }

        public override IEnumerator Start()
        {
            this.tools.ShowSwipeAnim(false);
            yield break;
        }
    }

    public class SaveStepAsFinished : CustomAction
    {
        public SaveStepAsFinished(Tools tools)
            : base(tools)
        {
        }

        public override IEnumerator Start()
        {
            this.tools.ShowSwipeAnim(false);
            yield break;
        }
    }

    public class ForceGrinding : CustomAction
    {
        private readonly bool force;

        public ForceGrinding(bool force, Tools tools)
            : base(tools)
        {
            this.force = force;
        }

        public override System.Collections.IEnumerator Start()
        {
            // FindObjectOfType returns the first active BattleState found. The flag stays at this
            // value after the action ends, until something writes it again.
            Object.FindObjectOfType<BattleState>().Battle.Overriders.ForceGrinding = this.force;
            yield break;
        }
    }

    public class SetManualAttack : CustomAction
    {
        private readonly bool enabled;

        public SetManualAttack(bool enabled, Tools tools)
            : base(tools)
        {
            this.enabled = enabled;
        }

        public override IEnumerator Start()
        {
            // Writes the same overrider flag that Tools.SetManualAttack writes, so whichever runs
            // last wins.
            Object.FindObjectOfType<BattleState>().Battle.Overriders.ManualAttackEnabled = this.enabled;
            yield break;
        }
    }

    public class SetSlidingActive : CustomAction
    {
        private readonly bool enabled;

        public SetSlidingActive(bool enabled, Tools tools)
            : base(tools)
        {
            this.enabled = enabled;
        }

        public override IEnumerator Start()
        {
            // Tools.SetArrowActive pauses the scene's Arrow when given false. Passing true
            // therefore resumes it, and the names do not map one-to-one.
            this.tools.SetArrowActive(this.enabled);
            yield break;
        }
    }

    public class SetUnitSelectable : CustomAction
    {
        private readonly bool selectable;

        public SetUnitSelectable(bool selectable, Tools tools)
            : base(tools)
        {
            this.selectable = selectable;
        }

        public override IEnumerator Start()
        {
            // Toggles the BoxCollider2D of every Visual active when Start runs. Visuals spawned
            // later keep whatever collider state they were created with.
            this.tools.SetTouchOnVisualsActive(this.selectable);
            yield break;
        }
    }

    public class ShowArrowOnButton : CustomAction
    {
        private readonly string gameObjectName;
        private readonly float rotation;

        public ShowArrowOnButton(string gameObjectName, float rotation, Tools tools)
            : base(tools)
        {
            this.gameObjectName = gameObjectName;
            this.rotation = rotation;
        }

        public override IEnumerator Start()
        {
            // Rotation is passed through as a Z angle in degrees, and 0 leaves the arrow
            // unrotated.
            this.tools.ShowArrowOnButton(this.gameObjectName, this.rotation);
            yield break;
        }
    }

    public class ShowArrowOnVisual : CustomAction
    {
        private string gameObjectName;

        public ShowArrowOnVisual(string gameObjectName, Tools tools)
            : base(tools)
        {
            this.gameObjectName = gameObjectName;
        }

        public override IEnumerator Start()
        {
            // Places the arrow in world space one unit above the visual's position, at scale 1 and
            // tilted -45 degrees about Z. For example, a visual at (2,3,0) gets the arrow at
            // (2,4,0).
            this.tools.ShowArrowOnVisual(this.gameObjectName, new Vector3(0, 1, 0), 1, -45f);
            yield break;
        }
    }

    public class ShowDialog : CustomAction
    {
        private readonly string mainText;
        private readonly string secondaryText;
        private readonly string faceName;
        private readonly bool left;

        public ShowDialog(string mainText, string secondaryText, bool left, string faceName, Tools tools)
            : base(tools)
        {
            this.mainText = mainText;
            this.secondaryText = secondaryText;
            this.left = left;
            this.faceName = faceName;
        }

        public override IEnumerator Start()
        {
            // Dialog.Show is started on the Tools MonoBehaviour, and the returned Coroutine is
            // yielded. This makes the action finish only when the dialog coroutine ends, so the
            // next tutorial step waits for it.
            yield return this.tools.StartCoroutine(this.tools.Dialog.Show(this.mainText, this.secondaryText, this.left, this.faceName));
        }
    }

    public class ShowHighlight : CustomAction
    {
        private readonly string gameObjectName;

        public ShowHighlight(string gameObjectName, Tools tools)
            : base(tools)
        {
            this.gameObjectName = gameObjectName;
        }

        public override IEnumerator Start()
        {
            // The circle is moved to the object's world position once when this runs. The name
            // goes through Find, so a registered inactive object can be targeted.
            this.tools.ShowCircle(this.gameObjectName);
            yield break;
        }
    }

    public class ShowObject : CustomAction
    {
        private string objectName;

        public ShowObject(string objectName, Tools tools)
            : base(tools)
        {
            this.objectName = objectName;
        }

        public override IEnumerator Start()
        {
            // Find matters here because GameObject.Find skips inactive objects. An object hidden
            // earlier can only be reactivated if it is in the Tools registered list.
            var go = tools.Find(this.objectName);
            Dbg.Get().Assert(go != null, "No such GameObject with name found " + this.objectName, true);

            if (go != null)
            {
                go.SetActive(true);
            }

            yield break;
        }
    }

    public class ShowSwipeAnim : CustomAction
    {
        public ShowSwipeAnim(Tools tools)
            : base(tools)
        {
        }

        public override IEnumerator Start()
        {
            this.tools.ShowSwipeAnim(true);
            yield break;
        }
    }

    public class StartFighting : CustomAction
    {
        public StartFighting(Tools tools)
            : base(tools)
        {
        }

        public override IEnumerator Start()
        {
            // StopFighting writes false to this same PlayerUnitsAttacking overrider flag.
            this.tools.SetPlayerUnitsAttacking(true);
            yield break;
        }
    }

    public class StopFighting : CustomAction
    {
        public StopFighting(Tools tools)
            : base(tools)
        {
        }

        public override IEnumerator Start()
        {
            this.tools.SetPlayerUnitsAttacking(false);
            yield break;
        }
    }
}

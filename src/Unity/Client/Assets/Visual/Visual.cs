/*
 * Root behaviour of a battle-scene figure. Awake caches its Animator and collider and takes a
 * VisMonoComposite from the same object, or asks the scene's ComponentFactory for one. Init then
 * registers and initialises the prefab-authored components. Other members expose animation
 * triggers, effects, click detection and a timed death sequence that ends in destruction and the
 * DyingFinished event.
 */
using Brivabex;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

namespace Idle.Vis
{
    public class Visual : MonoGod
    {
        public class VisualContext
        {
            public VisualFactory       Factory;
            public BattleVisual        BattleVisual;
        }

        /// ComponentFactory on battle scene
        private ComponentFactory compFactory;

        private BoxCollider2D box;
        public string Id { get; set; }
        public VisMonoComposite Components { get; private set; }
        public VisualContext Context { get; private set; }
        public Animator Animator { get; private set; }
        public event System.Action<Visual> DyingStarted;
        public event System.Action<Visual> DyingFinished;
        public event System.Action<Visual> MouseDown;
        public int FacingDir { get; private set; }

        private Vector3                         touchDownCoord;
        private Dictionary<string, System.Action> animationEventActions;

        private void Awake()
        {
            // Gives +1 or -1 from the sign of the x scale. A zero scale yields +1 because
            // Mathf.Sign(0) is 1.
            FacingDir = (int) Mathf.Sign(transform.localScale.x);
            animationEventActions = new Dictionary<string, System.Action>();
            Animator = this.GetRequiredComponent<Animator>();
            box = this.GetRequiredComponent<BoxCollider2D>();
            // Takes whichever ComponentFactory the scene search returns first.
            compFactory = Object.FindObjectOfType<ComponentFactory>();
            Components = GetComponent<VisMonoComposite>();

            if (Components == null)
            {
                Components = compFactory.CreateComposite("ComponentRoot", this);
            }
        }
        
        public void Init(VisualContext context)
        {
            Context = context;
            // Includes this object and, by default, only active children. Only those flagged
            // PrefabComponent are added and initialised, with a null id.
            VisComponent[] visCompoList = transform.GetComponentsInChildren<VisComponent>();
            System.Array.ForEach(visCompoList, x =>
            {
                if (x.PrefabComponent)
                {
                    Components.Add(x);
                    x.CreateInit(this, null);
                }
            });
        }

        public void StartEffect(string name)
        {
            // The lookup is not required, so a missing effector means the effect is silently
            // skipped.
            var visualEffector = Components.FindComponent<VisualEffectorComponent>("VisualEffector");

            if(visualEffector != null)
                visualEffector.PlayEffect(name);
        }

        public void PlayAnim(string animName)
        {
            Animator.SetTrigger(animName);
        }

        public BoxCollider2D GetBox()
        {
            return box;
        }

        public void DieImmediately()
        {
            gameObject.Destroy();
        }

        public IEnumerator StartDieCoroutine()
        {
            if (DyingStarted != null)
            {
                DyingStarted(this);
            }

            // Sequence: die trigger and sprite masker, one frame, detach from the parent, 1 s,
            // start the fade, 0.7 s, destroy. That is about 1.7 s plus a frame.
            Animator.SetTrigger("Die");
            gameObject.AddComponent<App.Vis.UnitSpriteMasker>();
            yield return null;
            // Detaching keeps the world position, so the body stays in place while leaving its
            // former parent.
            transform.SetParent(null);
            
            yield return new WaitForSeconds(1.0f);
            StartCoroutine(gameObject.AddComponent<FadeOff>().Play(1.0f,0.0f, 0.3f));
            yield return new WaitForSeconds(0.7f);
            // Destruction triggers OnDestroy, which raises DyingFinished.
            gameObject.Destroy();
        }

        void OnDestroy()
        {
            if (DyingFinished != null)
            {
                DyingFinished(this);
            }
        }

        void OnApplicationQuit()
        {
            // Clears listeners on quit so objects destroyed during shutdown don't notify them.
            DyingFinished = null;
        }

        void OnMouseDown()
        {
            touchDownCoord = Input.mousePosition;
        }

        void OnMouseUp()
        {
            if (MouseDown != null)
            {
                // 225 is 15 squared, so a release within 15 pixels of the press counts as a click,
                // while a drag does not.
                if ((touchDownCoord - Input.mousePosition).sqrMagnitude < 225.0f)
                {
                    MouseDown(this);
                }
            }
        }

        private void HandleAnimationEvent(string param)
        {
        }
    }
}

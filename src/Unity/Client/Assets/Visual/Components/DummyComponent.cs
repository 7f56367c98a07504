/*
 * Makes a unit trail along a row of sibling transforms under a shared parent. Each dummy follows
 * the sibling just before it, and the dummy at sibling index 2 follows the child at index 1.
 * Create attaches or reuses the component and calls CreateInit. PostInit subscribes to the dying
 * event and reads the speed from world settings. StartBehaving then runs a looping coroutine that
 * moves the dummy left toward its target whenever the attack component reports no attack; when the
 * visual starts dying, that coroutine is stopped and the component is destroyed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Rendering;


namespace Idle.Vis
{
    public class DummyComponent : VisComponent
    {        
        private const int StartIndex = 0;
        /// <summary>
        /// Child index of the transform that the first dummy follows.
        /// </summary>
        private const int EndIndex = 1;
        /// <summary>
        /// Sibling index of the first dummy. Higher indices each follow the sibling before them.
        /// </summary>
        private const int FirstDummyIndex = 2;
        private enum State
        {
            Idle,
            Attacking,
            Moving,
        }

        public int Order { get; set; }
        private Coroutine behaviourCoroutine;
        private State state = State.Idle;
        /// <summary>
        /// Kept negative so that adding direction * moveSpeed moves the dummy against the
        /// dummy-minus-target vector, that is, toward its target. PostInit overwrites it from the
        /// world settings.
        /// </summary>
        private float moveSpeed = -7f;
        
        public static DummyComponent Create(string id, Visual visual)
        {
            DummyComponent comp = visual.gameObject.GetComponent<DummyComponent>();
            if (comp == null)
            {
                comp = visual.gameObject.AddComponent<DummyComponent>();
            }
            comp.CreateInit(visual, id);
            
            return comp;
        }

        public override void PostInit()
        {
            Visual.DyingStarted += HandleVisualStartDying;
            state = State.Idle;
            moveSpeed = -Root.Instance.Session.World.Settings.DummySpeed;
        }
        
        public void StartBehaving()
        {
            // The handle is stored so StopBehaving can end the coroutine. A second call replaces
            // the stored handle without stopping the coroutine already running.
            behaviourCoroutine = StartCoroutine(BehaviourCoroutine());
        }
        
        public void StopBehaving()
        {
            if (behaviourCoroutine != null)
            {
                StopCoroutine(behaviourCoroutine);
            }
        }

        private IEnumerator BehaviourCoroutine()
        {
            // GetTransformToFollow reads transform.parent, so the loop cannot start before the
            // dummy is parented.
            yield return new WaitUntil(()=>transform.parent != null);
            yield return new WaitForSeconds(2f);
            // Looked up only once and dereferenced on every pass, so the visual needs this
            // component before the loop starts.
            AttackComponent attackComp = Visual.Components.FindComponent<AttackComponent>("AttackComponent");

            while (true)
            {
                //Find distance to target
                KeyValuePair<Transform, float> followPair = GetTransformToFollow();
                Vector3 direction = transform.position - followPair.Key.position;
                // Unity's Mathf.Sign gives 1 for zero as well, so a positive sign means the dummy
                // is at or to the right of its target.
                float signedDistance = Mathf.Sign(direction.x);

                //If not attacking
                if (!attackComp.IsAttacking())
                {
                    // If needed, move behind
                    while(signedDistance > 0 && direction.sqrMagnitude > followPair.Value * followPair.Value)
                    {
                        // The enclosing loop runs while the dummy is right of its target and
                        // farther away than the follow distance. For example, a gap of 2 against a
                        // distance of 1.2 gives 4 > 1.44, so the dummy keeps moving. The Move
                        // animation is triggered only when the dummy enters the Moving state.
                        if (state != State.Moving)
                        {
                            Visual.PlayAnim("Move");
                        }
                        state = State.Moving;
                        
                        // Flattening makes the step purely horizontal. With a speed of 7 at 60
                        // fps, the dummy moves about 0.117 units per frame.
                        direction.z = 0;
                        direction.y = 0;
                        transform.position += direction.normalized * moveSpeed * Time.deltaTime;
                        
                        // The attack state is not rechecked inside this loop, so once a move
                        // starts it continues until the dummy catches up.
                        yield return null;
                        followPair = GetTransformToFollow();
                        direction = transform.position - followPair.Key.position;
                        signedDistance = Mathf.Sign(direction.x);
                    }

                    //If not moving, switch back to idle
                    if (state != State.Idle)
                    {
                        Visual.PlayAnim("Idle");
                        state = State.Idle;
                    }

                    // While idle, the dummy polls ten times per second.
                    yield return new WaitForSeconds(0.1f);
                }

                // While attacking, the check repeats every frame.
                yield return null;
            }
        }

        private KeyValuePair<Transform, float> GetTransformToFollow()
        {
            int index = transform.GetSiblingIndex();
            if (index == FirstDummyIndex)
            {
                // The first dummy stays 0.1 from the end point.
                return new KeyValuePair<Transform, float>(transform.parent.GetChild(EndIndex), 0.1f);
            }
            // Later dummies keep 1.2 apart. For example, index 4 follows child 3.
            return new KeyValuePair<Transform, float>(transform.parent.GetChild(index - 1), 1.2f);

        }

        private void HandleVisualStartDying(Visual visual)
        {
            StopBehaving();
            Destroy(this);
        }
    }
}

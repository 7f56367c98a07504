/*
 * When the animator enters a state using this behaviour, resolves IResource from Root's services
 * and destroys the animated GameObject through it.
 */
using Brivabex.Sl;
using Idle;
using UnityEngine;

public class EffectFinishedSMB : StateMachineBehaviour
{
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        var res = Root.Instance.Services.Resolve<IResource>();
        res.DestroyInstance(animator.gameObject);
    }

}

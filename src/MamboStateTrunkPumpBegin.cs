using UnityEngine;
/// <summary>
/// Upper-body state that starts the pump stroke; the pump request is consumed here.
/// </summary>
public class MamboStateTrunkPumpBegin : MamboTrunkStateMachineBehaviour
{
	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		base.OnStateEnter(animator, stateInfo, layerIndex);
		_animationTime = _player.body.animationHelper.PlayAnimationTrunkPumpBegin();
		animator.SetBool("pump", false);
	}
}

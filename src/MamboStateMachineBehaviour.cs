/*
 * Base for all player states. Entering fetches the player and resets an animation timer. The very
 * large limit means "animationEnd" fires only if a subclass lowers _animationTime. Subclasses call
 * these base methods first so _player is set before use.
 */
using UnityEngine;

public class MamboStateMachineBehaviour : StateMachineBehaviour
{
    protected float _animationTime;
    protected float _currentAnimationTime;
    protected Mambo _player;
    protected bool _useGlobalAnimationSpeed = true;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        _player = Mambo.GetPlayer();
        _animationTime = 1000000f;
        _currentAnimationTime = 0f;

        animator.ResetTrigger("animationEnd");
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if(_useGlobalAnimationSpeed)
        {
            // The timer advances at the player's global animation speed unless
            // _useGlobalAnimationSpeed is turned off.
            _currentAnimationTime += Time.deltaTime * _player.body.animationHelper.GetGlobalAnimationSpeed(); 
        }
        else
        {
            _currentAnimationTime += Time.deltaTime;
        }

        if(_currentAnimationTime > _animationTime)
        {
            animator.SetTrigger("animationEnd");
        }
    }
}

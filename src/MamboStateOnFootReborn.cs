using UnityEngine;

/// <summary>
/// Second chance taken. The level plays again and the runner gets up with full health, playing
/// both halves of the reborn roll; it can't be hurt until they end.
/// </summary>
public class MamboStateOnFootReborn : MamboStateOnFootMachineBehaviour
{
    private float _firstHalfTime;
    private bool _secondHalfPlayed;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateEnter(animator, stateInfo, layerIndex);

        GameManager.instance.Reborn();
        _vehicle.healthBar.health = _vehicle.healthBar.maxHealth;
        _vehicle.healthBar.gameObject.SetActive(true);
        _firstHalfTime = _player.body.animationHelper.PlayAnimationReborn1();
        _secondHalfPlayed = false;
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateUpdate(animator, stateInfo, layerIndex);

        if (!_secondHalfPlayed && _currentAnimationTime >= _firstHalfTime)
        {
            _secondHalfPlayed = true;
            _animationTime = _currentAnimationTime + _player.body.animationHelper.PlayAnimationReborn2();
        }
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateExit(animator, stateInfo, layerIndex);

        _player.isInvulnerable = false;
    }
}

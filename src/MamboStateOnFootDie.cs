/*
 * Runs the on-foot death. Horizontal speed and parallax speed both fall linearly to zero over
 * STOP_TIME. The death animation, dust, impact sound and fail event happen once, on the first
 * frame the player is on the floor. Leaving the state clears invulnerability.
 */
using UnityEngine;
using SmartLocalization;
using UnityEngine.UI;

public class MamboStateOnFootDie : MamboStateOnFootMachineBehaviour
{
    private const float STOP_TIME = 0.8f;
    private float _parallaxStopFactor;
    private float _velocityStopFactor;
    private bool _dieAnimationPlayed;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateEnter(animator, stateInfo, layerIndex);

        // Dividing by STOP_TIME makes each value reach zero in 0.8 s; for example, a speed of 6
        // decays at 7.5 per second.
        _parallaxStopFactor = _vehicle.autoParallaxSpeed / STOP_TIME;
        _velocityStopFactor = Mathf.Abs(_vehicle.autoMovementVelocityX) / STOP_TIME;
        _dieAnimationPlayed = false;
        _player.transform.rotation = Quaternion.identity;

        _vehicle.isAutoMovementXEnabled = true;
        _vehicle.isAutoParallaxEnabled = false;

        _player.canBeShot = false;
        _player.hitEffect.Show();
        GameManager.instance.Die(6f);
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateUpdate(animator, stateInfo, layerIndex);

        _vehicle.autoMovementVelocityX = Mathf.MoveTowards(_vehicle.autoMovementVelocityX, 0f, Time.deltaTime * _velocityStopFactor);
        _vehicle.autoParallaxSpeed = Mathf.MoveTowards(_vehicle.autoParallaxSpeed, 0f, Time.deltaTime * _parallaxStopFactor);

        if(!_dieAnimationPlayed && _vehicle.onFloor)
        {
            _player.body.animationHelper.PlayAnimationDie();
            _dieAnimationPlayed = true;

            Instantiate(SfxManager.instance.sfxDustExplosionBig, _player.transform.position, Quaternion.identity);
            AudioManager.instance.gameSource.PlayOneShot(_vehicle.audioClipDyingImpact);

            EventManager.instance.onGameFail.Invoke();
            // The flag set just above stops this block from running again in the same state.
            GameManager.instance.dieAnimationPlayed = true;
        }
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateExit(animator, stateInfo, layerIndex);

        _player.isInvulnerable = false;
    }
}

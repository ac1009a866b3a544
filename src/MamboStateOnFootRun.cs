using UnityEngine;

/// <summary>
/// Running on foot. Touching the screen speeds up, a swipe up jumps (once more in the air with the
/// double jump skill) and a swipe down on the floor rolls: while the roll lasts the player dodges
/// the shots that can be dodged and the upper body waits.
/// </summary>
public class MamboStateOnFootRun : MamboStateOnFootMachineBehaviour
{
    private bool _doubleJumped;
    private bool _rolling;
    private float _rollRemaining;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateEnter(animator, stateInfo, layerIndex);

        _player.canBeShot = true;
        _doubleJumped = false;
        _rolling = false;
        UpdateAnimations(_player);
        _vehicle.trunkAnimator.ResumeAnimator();
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateUpdate(animator, stateInfo, layerIndex);

        if (_rolling)
        {
            // The roll lasts its animation, which runs at the global animation speed.
            _rollRemaining -= Time.deltaTime * _player.body.animationHelper.GetGlobalAnimationSpeed();
            if (_rollRemaining <= 0f)
            {
                EndRoll();
            }
        }

        if (!_rolling)
        {
            if (_vehicle.onFloor)
            {
                _doubleJumped = false;

                if (_vehicle.canJump && ScreenTouchManager.instance.UseSwipeUp())
                {
                    Jump();
                }
                else if (_vehicle.canRoll && ScreenTouchManager.instance.UseSwipeDown())
                {
                    StartRoll();
                }
            }
            else if (_vehicle.canJump && _vehicle.canDoubleJump && !_doubleJumped && ScreenTouchManager.instance.UseSwipeUp())
            {
                _doubleJumped = true;
                Jump();
            }
        }

        if (!_rolling)
        {
            UpdateAnimations(_player);
        }

        UpdateVelocityX();
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateExit(animator, stateInfo, layerIndex);

        _rolling = false;
        _player.isDodging = false;
        // Pairs with ResumeAnimator in OnStateEnter.
        _vehicle.trunkAnimator.PauseAnimator();
    }

    /// <summary>
    /// Straight up when only vertical jumps are allowed, forward while speeding up, backwards while
    /// moving back, else straight up.
    /// </summary>
    private void Jump()
    {
        if (_vehicle.verticalJumpOnly)
        {
            _vehicle.JumpUp();
        }
        else if (_vehicle.canRun && ScreenTouchManager.instance.IsTouchingScreen())
        {
            _vehicle.JumpForward();
        }
        else if (_vehicle.autoMovementVelocityX < 0f)
        {
            _vehicle.JumpBackwards();
        }
        else
        {
            _vehicle.JumpUp();
        }
    }

    private void StartRoll()
    {
        _rolling = true;
        _rollRemaining = _player.body.animationHelper.PlayAnimationRoll();
        _player.isDodging = true;
        _player.rolls++;
        // The whole body plays the roll, so the upper body's states wait until it ends.
        _vehicle.trunkAnimator.PauseAnimator();

        AudioManager.PlayOneShotRandom(_vehicle.audioClipsRoll);
        EventManager.instance.onVehicleRoll.Invoke();
    }

    private void EndRoll()
    {
        _rolling = false;
        _player.isDodging = false;
        _player.body.animationHelper.PlayAnimationBandanaRun();
        _vehicle.trunkAnimator.ResumeAnimator();
    }

    private void UpdateAnimations(Mambo mambo)
    {
        if (_vehicle.onFloor)
        {
            mambo.body.animationHelper.PlayAnimationLegsRun();
        }
        else
        {
            mambo.body.animationHelper.PlayAnimationLegsJump();
        }
    }

    /// <summary>
    /// Speed changes and is clamped only on the floor, so in the air the jump's speed is kept. The
    /// stop within 0.05 units of either limit applies always.
    /// </summary>
    private void UpdateVelocityX()
    {
        float velocityX = _vehicle.autoMovementVelocityX;

        if (_vehicle.onFloor)
        {
            if (_vehicle.canRun && ScreenTouchManager.instance.IsTouchingScreen())
            {
                velocityX += Time.deltaTime * _vehicle.acceleration;
            }
            else
            {
                velocityX += Time.deltaTime * _vehicle.decceleration;
            }

            velocityX = Mathf.Clamp(velocityX, _vehicle.autoMovementMinVelocityX, _vehicle.autoMovementMaxVelocityX);
        }

        if (velocityX > 0f && Mathf.Abs(_player.transform.position.x - _vehicle.maxPositionX) < 0.05f)
        {
            velocityX = 0f;
        }
        else if (velocityX < 0f && Mathf.Abs(_player.transform.position.x - _vehicle.minPositionX) < 0.05f)
        {
            velocityX = 0f;
        }

        _vehicle.autoMovementVelocityX = velocityX;
    }
}

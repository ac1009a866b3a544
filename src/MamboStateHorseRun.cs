/*
 * Drives the player while riding a horse. Each frame it keeps the riding-legs animation playing,
 * starts a jump on a swipe up while on the floor, and updates the shared forward speed stored on
 * the vehicle. Entering the state resumes the trunk animator and leaving it pauses it, so the
 * trunk only animates while this state is active.
 */
using UnityEngine;

public class MamboStateHorseRun : MamboStateHorseMachineBehaviour
{
    /// <summary>
    /// Starts very large so that the run animation can play at once, before any jump has happened.
    /// </summary>
    float _elapsedJump = 99999f;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateEnter(animator, stateInfo, layerIndex);

        _player.canBeShot = true;
        UpdateAnimations(_player);
        _vehicle.trunkAnimator.ResumeAnimator();
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateUpdate(animator, stateInfo, layerIndex);
        _elapsedJump += Time.deltaTime;

        UpdateAnimations(_player);

        // Swipes are only checked on the floor, so the horse can't jump again in mid-air.
        if (_vehicle.onFloor) {
            if (ScreenTouchManager.instance.UseSwipeUp()) {
                
                // The rigidbody's horizontal velocity is zeroed because forward motion comes from
                // autoMovementVelocityX. That speed is raised to at least 30% of its maximum, so a
                // jump from a near standstill still moves forward (a max of 10 gives at least 3).
                _player.rigidBody.velocity = new Vector2(0f, _vehicle.jumpVelocityY);
                _vehicle.autoMovementVelocityX = Mathf.Max(_vehicle.autoMovementVelocityX, _vehicle.autoMovementMaxVelocityX * 0.3f);
                _vehicle.horse.PlayAnimationJump();
                AudioManager.PlayOneShotRandom(_vehicle.audioClipsJump);
                AudioManager.PlayOneShotRandom(_vehicle.audioClipsNeigh);
                Transform sfxJump = UnityEngine.GameObject.Instantiate(SfxManager.instance.sfxJump);
                float floorHeight = Terrain2D.GetTerrain2D().GetHeight(_player.transform.position.x);
                // The jump effect is placed 0.5 units behind the player and 1 unit above the
                // terrain height at the player's x.
                sfxJump.position = new Vector3(_player.transform.position.x - 0.5f, floorHeight + 1f, 0f);
                EventManager.instance.onVehicleJump.Invoke();
                _elapsedJump = 0f;
                _player.TryBulletTime();
            } else if (_elapsedJump > 0.25f) {
                _vehicle.horse.PlayAnimationRun();
            }
        }
        UpdateVelocityX();
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateExit(animator, stateInfo, layerIndex);
        _vehicle.trunkAnimator.PauseAnimator();
    }

    void UpdateAnimations(Mambo mambo) {
        mambo.body.animationHelper.PlayAnimationLegsRide();
    }

    /// <summary>
    /// Speed is only changed on the floor: touching the screen adds acceleration per second, and
    /// not touching adds decceleration per second, so the sign of decceleration sets which way the
    /// speed drifts. The result is clamped to the vehicle's range. In the air, the last speed is
    /// kept.
    /// </summary>
    void UpdateVelocityX() {
        float velocityX = _vehicle.autoMovementVelocityX;

        if (_vehicle.onFloor) {
            if (ScreenTouchManager.instance.IsTouchingScreen()) {
                velocityX += Time.deltaTime * _vehicle.acceleration;
            } else {
                velocityX += Time.deltaTime * _vehicle.decceleration;
            }

            velocityX = Mathf.Clamp(velocityX, _vehicle.autoMovementMinVelocityX, _vehicle.autoMovementMaxVelocityX);
        }

        // Movement stops at the edges of the play range. For example, at x = 9.97 with
        // maxPositionX = 10 and a speed of 2, the gap is 0.03, which is below 0.05, so the speed
        // becomes 0. Moving away from an edge is still allowed.
        if (velocityX > 0f) {
            if (Mathf.Abs(_player.transform.position.x - _vehicle.maxPositionX) < 0.05f) {
                velocityX = 0f;
            }
        } else if (velocityX < 0f) {
            if (Mathf.Abs(_player.transform.position.x - _vehicle.minPositionX) < 0.05f) {
                velocityX = 0f;
            }
        }

        _vehicle.autoMovementVelocityX = velocityX;
    }
}

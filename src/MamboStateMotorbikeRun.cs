/*
 * Motorbike state for riding on the ground. On entry it makes the player shootable and resumes the
 * trunk animator; on exit it pauses it. While on the floor a swipe up jumps, and the horizontal
 * speed is updated every frame.
 */
using UnityEngine;
using SmartLocalization;
using UnityEngine.UI;

public class MamboStateMotorbikeRun : MamboStateMotorbikeMachineBehaviour
{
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

        UpdateAnimations(_player);

        if(_vehicle.onFloor)
        {
            if(ScreenTouchManager.instance.UseSwipeUp())
            {
                // Sets the body's velocity to straight up. The auto-movement speed is raised to at
                // least 30% of the maximum, and the front wheel gets 35% of the jump speed. For
                // example, a jump speed of 10 gives the wheel 3.5.
                _player.rigidBody.velocity = new Vector2(0f, _vehicle.jumpVelocityY);
                _vehicle.autoMovementVelocityX = Mathf.Max(_vehicle.autoMovementVelocityX, _vehicle.autoMovementMaxVelocityX * 0.3f);
                _vehicle.frontWheelRigidBody.velocity = new Vector2(0f, _vehicle.jumpVelocityY * 0.35f);

                AudioManager.instance.gameSource.PlayOneShot(_vehicle.audioClipJump);

                Transform jumpInstance = Instantiate(SfxManager.instance.sfxJump); 
                float jumpY = Terrain2D.GetTerrain2D().GetHeight(_player.transform.position.x);
                // The jump effect is placed half a unit behind the player and one unit above the
                // terrain height.
                jumpInstance.position = new Vector3(_player.transform.position.x - 0.5f, jumpY + 1f, 0);

                EventManager.instance.onVehicleJump.Invoke();

                _player.TryBulletTime();
            }
        }

        UpdateVelocityX();
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateExit(animator, stateInfo, layerIndex);

        _vehicle.trunkAnimator.PauseAnimator();
    }

    private void UpdateAnimations(Mambo mambo)
    {
        mambo.body.animationHelper.PlayAnimationLegsRide();
    }

    /// <summary>
    /// Touch speeds up or slows down and clamping apply only on the floor. Outward speed is zeroed
    /// within 0.05 units of either bound.
    /// </summary>
    private void UpdateVelocityX()
    {
        float velocityX = _vehicle.autoMovementVelocityX;

        if(_vehicle.onFloor)
        {
            if (ScreenTouchManager.instance.IsTouchingScreen())
            {
                velocityX += Time.deltaTime * _vehicle.acceleration;
            }
            else
            {
                velocityX += Time.deltaTime * _vehicle.decceleration;
            }

            velocityX = Mathf.Clamp(velocityX, _vehicle.autoMovementMinVelocityX, _vehicle.autoMovementMaxVelocityX);
        } 

        if(velocityX > 0 && Mathf.Abs(_player.transform.position.x - _vehicle.maxPositionX) < 0.05f)
        {
            velocityX = 0f;
        }
        else if(velocityX < 0 && Mathf.Abs(_player.transform.position.x - _vehicle.minPositionX) < 0.05f)
        {
            velocityX = 0f;
        }

        _vehicle.autoMovementVelocityX = velocityX;
        // The front wheel force is enabled only when on the floor, touching the screen and moving
        // forward.
        _vehicle.frontWheelConstantForce.enabled = _vehicle.onFloor && ScreenTouchManager.instance.IsTouchingScreen() && velocityX > 0;
    }
}

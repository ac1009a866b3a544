/*
 * Base for jetski states. It caches the jetski vehicle and shares the leg animation and the
 * horizontal speed update. Touch speeds up or slows down and clamping apply only on water, so
 * speed in the air is kept. Outward speed is zeroed within 0.05 units of either bound whether on
 * water or not.
 */
using UnityEngine;
using SmartLocalization;
using UnityEngine.UI;

public class MamboStateJetskiMachineBehaviour : MamboStateMachineBehaviour
{
    protected MamboVehicleJetski _vehicle;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateEnter(animator, stateInfo, layerIndex);

        _vehicle = (MamboVehicleJetski) _player.vehicle;
    }

    protected void UpdateAnimations(Mambo mambo)
    {
        mambo.body.animationHelper.PlayAnimationLegsRide();
    }

    protected void UpdateVelocityX()
    {
        float velocityX = _vehicle.autoMovementVelocityX;

        if(_vehicle.onWater)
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
    }
}

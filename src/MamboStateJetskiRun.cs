/*
 * Jetski state for riding on water. On entry it makes the player shootable and resumes the trunk
 * animator. While on water, a swipe up jumps and a swipe down triggers "dive"; the horizontal
 * speed is updated every frame.
 */
using UnityEngine;
using SmartLocalization;
using UnityEngine.UI;
using System.Linq;

public class MamboStateJetskiRun : MamboStateJetskiMachineBehaviour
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

        if(_vehicle.onWater)
        {
            if(ScreenTouchManager.instance.UseSwipeUp())
            {
                // The rigidbody's x speed is set to 0, while the auto-movement speed is raised to
                // at least 30% of the maximum; with a maximum of 10, a speed of 2 becomes 3. A
                // spin of 30 is also set.
                _player.rigidBody.velocity = new Vector2(0f, _vehicle.jumpVelocityY);
                _vehicle.autoMovementVelocityX = Mathf.Max(_vehicle.autoMovementVelocityX, _vehicle.autoMovementMaxVelocityX * 0.3f);
                _player.rigidBody.angularVelocity = 30f;

                AudioManager.instance.gameSource.PlayOneShot(_vehicle.audioClipJump);

                Transform splashInstance = Instantiate(SfxManager.instance.compositeWaterSplashSmall); 
                float splashY = Water2D.GetWater2D().GetHeight(_player.transform.position.x);
                // The splash appears half a unit behind the player, at the water surface height.
                splashInstance.position = new Vector3(_player.transform.position.x - 0.5f, splashY, 0);

                EventManager.instance.onVehicleJump.Invoke();
            }
            else if(ScreenTouchManager.instance.UseSwipeDown())
            {
                animator.SetTrigger("dive");
            }
        }

        UpdateVelocityX();
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateExit(animator, stateInfo, layerIndex);
    }
}

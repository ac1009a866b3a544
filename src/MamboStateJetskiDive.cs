/*
 * Runs the jetski dive. On entry the rigidbody becomes static and the player is moved by hand with
 * a vertical speed that starts at -12 and gains 20 per second, so it sinks for 0.6 s and then
 * rises. Each frame tilts the player, within ±45 degrees, toward its movement since the last
 * frame. While rising and not on water, once both collider points are above the water surface it
 * splashes and triggers "run". On exit the rigidbody becomes dynamic again and receives 60% of the
 * current vertical speed.
 */
using UnityEngine;
using SmartLocalization;
using UnityEngine.UI;

public class MamboStateJetskiDive : MamboStateJetskiMachineBehaviour
{
    private float _velocityY;
    private Vector2 _previousPosition;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateEnter(animator, stateInfo, layerIndex);

        _player.canAdquireShootingTargets = false;
        // A static body keeps physics from moving the player while the update sets the position
        // directly.
        _player.rigidBody.bodyType = RigidbodyType2D.Static;
        _velocityY = -12f;
        _previousPosition = (Vector2) _player.transform.position;
        // Keeps the forward speed between 50% and 80% of the maximum; with a maximum of 10 that is
        // [5, 8].
        _vehicle.autoMovementVelocityX = Mathf.Clamp
        (
            _vehicle.autoMovementVelocityX,
            _vehicle.autoMovementMaxVelocityX * 0.5f,
            _vehicle.autoMovementMaxVelocityX * 0.8f
        );

        UpdateAnimations(_player);
        this.Splash();
        _vehicle.trunkAnimator.ResumeAnimator();
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateUpdate(animator, stateInfo, layerIndex);

        UpdateAnimations(_player);
        UpdateVelocityY();

        Vector3 position = _player.transform.position;
        position.y += _velocityY * Time.deltaTime;
        _player.transform.position = position;

        Vector2 delta = (Vector2) position - _previousPosition;
        float angle = Mathf.Clamp(-Vector2.one.AngleSigned(delta.normalized), -45f, 45f);
        _player.transform.rotation = Quaternion.Euler(new Vector3(0, 0, angle));
        // Stored after use, so the tilt always comes from this frame's movement.
        _previousPosition = position;

        // Check splash (on enter water)
        Vector2 frontColPosition = (Vector2) _vehicle.frontCollider.transform.position + _vehicle.frontCollider.offset;
        Vector2 rearColPosition = (Vector2) _vehicle.rearCollider.transform.position + _vehicle.rearCollider.offset;
        bool frontTouchWater = frontColPosition.y > Water2D.GetWater2D().GetHeight(frontColPosition.x);
        bool rearTouchWater = rearColPosition.y > Water2D.GetWater2D().GetHeight(rearColPosition.x);

        if (!_vehicle.onWater && frontTouchWater && rearTouchWater && _velocityY > 0)
        {
            this.Splash();
            animator.SetTrigger("run");
        }
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateExit(animator, stateInfo, layerIndex);

        _player.canAdquireShootingTargets = true;
        _player.rigidBody.bodyType = RigidbodyType2D.Dynamic;
        // Keeps the horizontal velocity and scales the vertical one; for example, a dive speed of
        // 3 leaves 1.8.
        _player.rigidBody.velocity = new Vector2(_player.rigidBody.velocity.x, _velocityY * 0.6f);
    }

    private void UpdateVelocityY()
    {
        _velocityY += Time.deltaTime * 20f;
    }

    private void Splash()
    {
        Transform splashInstance = Instantiate(SfxManager.instance.compositeWaterSplashSmall); 
        float splashY = Water2D.GetWater2D().GetHeight(_player.transform.position.x);
        splashInstance.position = new Vector3(_player.transform.position.x, splashY, 0);
    }
}

/*
 * Parachute entry. The player eases from (-4, 9) to 1.3 times the camera width value, at the
 * terrain's minimum height, over 3.5 s with a sinusoidal ease-out, while a looping tween swings
 * the rotation between ±10 degrees. "land" is triggered on touching the floor or when the path
 * ends. On exit, control passes to auto-movement at 75% of the last horizontal speed, the
 * parachute is tinted, faded and destroyed, the swing is killed, and the player switches to the
 * stage's start vehicle.
 */
using UnityEngine;
using SmartLocalization;
using UnityEngine.UI;
using DG.Tweening;

public class MamboStateOnFootParachute : MamboStateOnFootMachineBehaviour
{
    private const float duration = 3.5f;
    
    private float _elapsed;
    private Vector2 _fromPosition;
    private Vector2 _toPosition;
    private float _velocityX;
    private Sequence _pendulumSequence;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateEnter(animator, stateInfo, layerIndex);

        _elapsed = 0f;
        _player.canBeShot = false;

        _player.body.animationHelper.PlayAnimationParachute();

        Terrain2D terrain = Terrain2D.GetTerrain2D();

        _fromPosition = new Vector2(-4, 9f);
        _toPosition = new Vector2(CameraExtension.GetOrtographicSizeWidth(Camera.main) * 1.3f, terrain.terrainMinHeight);

        _player.transform.position = _fromPosition;
        _player.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 10));


        _pendulumSequence = DOTween.Sequence()
            .Append(_player.transform.DOLocalRotate(new Vector3(0, 0, -10), 1f))
            .Append(_player.transform.DOLocalRotate(new Vector3(0, 0, 10), 1f))
            .SetLoops(-1);
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateUpdate(animator, stateInfo, layerIndex);

        _elapsed += Time.deltaTime;
        float t = Easing.Sinusoidal.Out(Mathf.Clamp01(_elapsed / MamboStateOnFootParachute.duration));
        Vector2 pos = Vector2.Lerp(_fromPosition, _toPosition, t);

        // Measured before the position is written, from this frame's x step; for example, 0.1
        // units in 0.02 s gives 5, which the exit turns into 3.75.
        _velocityX = (pos.x - _player.transform.position.x) / Time.deltaTime;

        _player.transform.position = pos;

        // t reaches 1 only after the full duration, because the input is clamped to [0, 1].
        if (_vehicle.onFloor || t >= 1f)
        {
            animator.SetTrigger("land");
        }
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        _player.rigidBody.isKinematic = false;

        _vehicle.isAutoMovementXEnabled = true;
        _vehicle.isAutoParallaxEnabled = true;
        _vehicle.autoMovementVelocityX = _velocityX * 0.75f;

        _vehicle.parachute.color = new Color(1, 0.25f, 0, 1);
        _vehicle.parachute.material = SfxManager.instance.materialEnemyDestroyed;

        // The parachute object is destroyed only after its 0.3 s fade finishes.
        _vehicle.parachute.DOFade(0, 0.3f).OnComplete(DestroyParachute);
        // Killed before the rotation is reset below, so the looping tween cannot rotate the player
        // again.
        _pendulumSequence.Kill();

        _player.transform.localRotation = Quaternion.Euler(Vector3.zero);
        _player.ChangeVehicle(GameManager.instance.stage.startVehicle, false);
    }

    private void DestroyParachute()
    {
        Destroy(_vehicle.parachute.gameObject);
    }
}

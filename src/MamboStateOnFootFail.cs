/*
 * A fail state built on the on-foot run state, so the run behaviour still runs first. It turns
 * auto-movement off, slows the parallax by 1.5 per second and moves the player right at 6 minus
 * the parallax speed; a parallax of 6 gives 0 and a parallax of 0 gives 6 units/s.
 */
using UnityEngine;

public class MamboStateOnFootFail : MamboStateOnFootRun
{
    private float _elapsed;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateEnter(animator, stateInfo, layerIndex);

        _vehicle.isAutoMovementXEnabled = false;
        _vehicle.isAutoParallaxEnabled = false;
        _elapsed = 0f;
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateUpdate(animator, stateInfo, layerIndex);

        _vehicle.autoParallaxSpeed = Mathf.MoveTowards(_vehicle.autoParallaxSpeed, 0f, Time.deltaTime * 1.5f);
        _player.transform.position += Vector3.right * (6f - _vehicle.autoParallaxSpeed) * Time.deltaTime;

        _elapsed += Time.deltaTime;
        if(_elapsed > 1.5f)
        {
            // Negative infinity can never pass 1.5 again, so the fail event and Die run only once.
            _elapsed = Mathf.NegativeInfinity;
            EventManager.instance.onGameFail.Invoke();
            GameManager.instance.Die(6f);
        }
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateExit(animator, stateInfo, layerIndex);

        _player.isInvulnerable = false;
    }
}

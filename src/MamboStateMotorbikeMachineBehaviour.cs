/*
 * Base for motorbike states. After the shared setup fills _player, it casts the player's vehicle
 * to MamboVehicleMotorbike.
 */
using UnityEngine;
using SmartLocalization;
using UnityEngine.UI;

public class MamboStateMotorbikeMachineBehaviour : MamboStateMachineBehaviour
{
    protected MamboVehicleMotorbike _vehicle;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateEnter(animator, stateInfo, layerIndex);

        _vehicle = (MamboVehicleMotorbike) _player.vehicle;
    }
}

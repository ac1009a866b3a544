/*
 * Base for on-foot states. After the shared setup fills _player, it casts the player's vehicle to
 * MamboVehicleOnFoot.
 */
using UnityEngine;
using SmartLocalization;
using UnityEngine.UI;

public class MamboStateOnFootMachineBehaviour : MamboStateMachineBehaviour
{
    protected MamboVehicleOnFoot _vehicle;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateEnter(animator, stateInfo, layerIndex);

        _vehicle = (MamboVehicleOnFoot) _player.vehicle;
    }
}

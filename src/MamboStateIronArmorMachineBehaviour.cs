/*
 * Base for iron armor states. After the shared setup fills _player, it casts the player's vehicle
 * to MamboVehicleIronArmor for subclasses.
 */
using UnityEngine;
using SmartLocalization;
using UnityEngine.UI;

public class MamboStateIronArmorMachineBehaviour : MamboStateMachineBehaviour
{
    protected MamboVehicleIronArmor _vehicle;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateEnter(animator, stateInfo, layerIndex);

        _vehicle = (MamboVehicleIronArmor)_player.vehicle;
    }
}

/*
 * Base for the horse-riding animator states: on state entry it stores the player's current
 * vehicle, cast to MamboVehicleHorse, so subclasses can use it.
 */
using UnityEngine;

public class MamboStateHorseMachineBehaviour : MamboStateMachineBehaviour
{
    protected MamboVehicleHorse _vehicle;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateEnter(animator, stateInfo, layerIndex);

        // A direct cast throws an InvalidCastException if the player's current vehicle is not a
        // MamboVehicleHorse.
        _vehicle = (MamboVehicleHorse)_player.vehicle;
    }
}

/*
 * On pickup, switches the player to this item's vehicle type with its entry shown.
 */
using UnityEngine;

public class ItemVehicle : Item {

    [Header("Vehicle")]
    public VehicleData vehicle;

    protected override void OnPlayerPickItem() {
        // When no vehicle data is assigned, the pickup does nothing.
        if (vehicle != null) {
            Mambo.GetPlayer().ChangeVehicle(vehicle.type, true);
        }
    }
}

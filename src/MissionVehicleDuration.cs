/*
 * Adds up the time spent in the vehicle type from arg1, and completes when the whole seconds reach
 * arg2.
 */
using UnityEngine;

public class MissionVehicleDuration : Mission
{
    private VehicleData.Type _vehicleType;
    private int _seconds;
    private float _elapsed;
    
    private void Start()
    {
        _vehicleType = (VehicleData.Type)arg1;
        _seconds = arg2;
    }
    
    private void Update()
    {
        if (Mambo.GetPlayer().vehicle.data.type == _vehicleType)
        {
            // Leaving the vehicle pauses the count without resetting it.
            _elapsed += Time.deltaTime;
        }
        isComplete |= (int)_elapsed >= _seconds;
    }
}

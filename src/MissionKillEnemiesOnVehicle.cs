/*
 * Reads a vehicle type from arg1 and a kill target from arg2, and completes when kills made with
 * that vehicle type reach the target; progress is shown as count/target.
 */
using UnityEngine;

public class MissionKillEnemiesOnVehicle : Mission
{
    private VehicleData.Type _vehicleType;
    private int _numKills;
    
    private void Start()
    {
        _vehicleType = (VehicleData.Type)arg1;
        _numKills = arg2;
    }
    
    private void Update()
    {
        var gameManager = GameManager.instance;
        int value = gameManager.GetNumKillsByVehicleType(_vehicleType);
        isComplete |= value >= _numKills;
        _progressionText = string.Format(": {0}/{1}", value, _numKills);
    }
}

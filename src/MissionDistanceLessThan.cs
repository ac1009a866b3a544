/*
 * Fails once the floored terrain distance exceeds arg1, and completes on the victory event if it
 * has not failed. It listens only while enabled. Progress shows the distance left: target 500 at
 * 480.7 shows ": 20".
 */
using UnityEngine;
public class MissionDistanceLessThan : Mission
{
	private int _distance;

	private void Start()
	{
		_distance = arg1;
	}

	private void OnEnable()
	{
		EventManager.instance.onGameVictory.AddListener(OnGameVictory);
	}

	private void OnDisable()
	{
		EventManager.instance.onGameVictory.RemoveListener(OnGameVictory);
	}

	private void OnGameVictory()
	{
		isComplete |= !isFailed;
	}

	private void Update()
	{
		int travelled = Mathf.FloorToInt(Terrain2D.GetTerrain2D().distance);
		int remaining = Mathf.Max(0, _distance - travelled);
		_progressionText = $": {remaining}";
		isFailed |= (travelled > _distance);
	}
}

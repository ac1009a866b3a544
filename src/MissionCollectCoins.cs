using UnityEngine;
public class MissionCollectCoins : Mission
{
	private int _numCoins;

	private void Start()
	{
		_numCoins = arg1;
	}

	private void Update()
	{
		GameManager instance = GameManager.instance;
		// Compares the current money, not coins picked this run, and stays complete once reached.
		isComplete |= instance.money >= _numCoins;
		_progressionText = $": {instance.money}/{_numCoins}";
	}
}

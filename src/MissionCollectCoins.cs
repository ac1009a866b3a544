/*
 * Completes once the game's money reaches arg1, with progress text such as ": 40/100".
 */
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
		GameManager gameManager = GameManager.instance;
		isComplete |= gameManager.money >= _numCoins;
		_progressionText = $": {gameManager.money}/{_numCoins}";
	}
}

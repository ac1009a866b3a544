/*
 * Coin pickup that adds its value to the run's money and plays a random pick sound, launched with
 * a random sideways and upward velocity; on game victory each enabled coin collects itself the
 * same way.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemCoin : Item {

	public List<AudioClip> audioClipsPicked;
	public RewardLabelInGame moneyLabelPrefab;
	[Header("Coin")]
	public int value = 1;

	protected override void Start () {
		base.Start ();
		rigidBody.velocity = new Vector2 (Random.Range (-3, 3), Random.Range (7, 10));
	}

	void OnEnable(){
		EventManager.instance.onGameVictory.AddListener (OnGameVictory);
	}
	void OnDisable(){
		EventManager.instance.onGameVictory.RemoveListener (OnGameVictory);
	}

	void CoinPicked(){
		GameManager.instance.money += value;

		AudioManager.PlayOneShotRandom (audioClipsPicked, AudioManager.AudioGroup.Money);
	}

	override protected void OnPlayerPickItem () {
		CoinPicked ();
	}

	void OnGameVictory(){
		InstantiateEffects ();
		CoinPicked ();
		Destroy (gameObject);
	}
}

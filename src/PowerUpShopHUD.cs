/*
 * Rebuilds the shop list on Start. It clears the container, then adds one item per entry in
 * powerUps, in list order. Passing false to SetParent keeps the prefab's local layout.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PowerUpShopHUD : MonoBehaviour {
	public List<PowerUpData> powerUps;
	public PowerUpShopItem powerUpItemPrefab;
	public Transform powerUpContainer;

	void Start () {
		powerUpContainer.DestroyChildren ();

		for (int i = 0; i < powerUps.Count; ++i) {
			PowerUpShopItem powerUpShopItem = Object.Instantiate (powerUpItemPrefab);
			powerUpShopItem.data = powerUps [i];
			powerUpShopItem.transform.SetParent (powerUpContainer, false);
		}
	}
}

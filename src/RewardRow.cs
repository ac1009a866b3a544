/*
 * On Start, tints both glows with the color of the prize's currency and plays the entry sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class RewardRow : MonoBehaviour {
	public Text title;
	public UICurrencyPrice prize;
	public Image glow1;
	public Image glow2;

	public AudioClip audioClipEnter;

	void Start () {
		CurrencyData data = InventoryData.instance.GetCurrencyByType (prize.price.currency);

		glow2.color = glow1.color = data.color;

		AudioManager.instance.guiSource.PlayOneShot (audioClipEnter);
	}
}

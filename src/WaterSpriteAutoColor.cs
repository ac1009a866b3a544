/*
 * Tints the sprite once with the water colour multiplied channel by channel by colorMultiplier.
 */
using UnityEngine;

public class WaterSpriteAutoColor : MonoBehaviour
{
	public Color colorMultiplier = Color.white;

	private void Start()
	{
		GetComponent<SpriteRenderer>().color = Water2D.GetWater2D().waterColor * colorMultiplier;
	}
}

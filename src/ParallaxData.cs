/*
 * Asset holding a parallax transform, a base goal, a terrain texture and water and terrain colors.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Parallax", menuName = "Data/Parallax", order = 1)]
public class ParallaxData : ScriptableObject 
{
	public Transform parallax;

	public Transform baseGoal;

	public Texture terrainTexture;

	public Color waterColor;

	public Color terrainColor = Color.blue;
}

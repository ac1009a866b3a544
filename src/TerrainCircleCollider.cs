/*
 * Holds an inspector-set CircleCollider2D and a private Terrain2D reference field.
 */
using UnityEngine;

public class TerrainCircleCollider : MonoBehaviour
{
	public CircleCollider2D circleCollider;

    private Terrain2D _terrain;
}

/*
 * Each frame, places the object so its y plus offset.y equals the terrain height at the offset
 * point's world x; the selected gizmo marks that point.
 */
using UnityEngine;

public class BaseGoalVerticalTerrain : MonoBehaviour
{
    public Vector2 offset = Vector2.zero;

    private void Update()
    {
        Terrain2D terrain2d = Terrain2D.GetTerrain2D();
        float terrainHeight = terrain2d.GetHeight(transform.TransformPoint(offset).x);
        Vector3 worldPos = transform.position;
        worldPos.y = terrainHeight - offset.y;
        transform.position = worldPos;
    }

    void OnDrawGizmosSelected() {
		Gizmos.color = Color.yellow;
		Gizmos.DrawWireSphere(transform.TransformPoint(offset), 0.2f);
	}
}

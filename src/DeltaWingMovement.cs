/*
 * Flies an object once from right to left across the view. It spawns 2 units beyond twice the
 * orthographic width value, 4.5 to 6.5 above the terrain's maximum height. It heads for x = -2, 1
 * to 2 units lower, and destroys itself once past that point.
 */
using UnityEngine;

public class DeltaWingMovement : MonoBehaviour
{
    public float speed = 5f;

    private Vector2 _spawnPoint;
    private Vector2 _exitPoint;
    private Vector2 _direction;

    private void Start()
    {
        _spawnPoint = new Vector2(CameraExtension.GetOrtographicSizeWidth(Camera.main) * 2 + 2, Terrain2D.GetTerrain2D().terrainMaxHeight + Random.Range(4.5f, 6.5f));
        transform.position = _spawnPoint;

        _exitPoint = new Vector2(-2, _spawnPoint.y - Random.Range(1f, 2f));

        _direction = (_exitPoint - _spawnPoint).normalized;
    }

    private void Update()
    {
        transform.position += (Vector3)_direction * speed * Time.deltaTime;

        if (transform.position.x < _exitPoint.x)
        {
            Destroy(gameObject);
        }
    }
}

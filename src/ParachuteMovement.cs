/*
 * Moves the object at constant speed along a straight line, from a spawn point right of the view
 * and above the terrain's maximum height to an exit point at x = -2. A looping tween swings it
 * between +10 and -10 degrees, and the object destroys itself once its x passes the exit.
 */
using UnityEngine;
using DG.Tweening;

public class ParachuteMovement : MonoBehaviour
{
    private Vector2 _spawnPoint;
    private Vector2 _exitPoint;
    private Vector2 _direction;
    
    private float _speed = 4f;
    public float speed { get { return _speed; } }

    private void Start()
    {
        transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 10f));
        var sequence = DOTween.Sequence();
        sequence = sequence.Append(transform.DOLocalRotate(new Vector3(0f, 0f, -10f), 1f));
        sequence = sequence.Append(transform.DOLocalRotate(new Vector3(0f, 0f, 10f), 1f));
        // A loop count of -1 repeats forever; one full swing takes 2 seconds.
        sequence.SetLoops(-1);
        
        _spawnPoint = new Vector2(CameraExtension.GetOrtographicSizeWidth(Camera.main) * 2 + 2, Terrain2D.GetTerrain2D().terrainMaxHeight + Random.Range(4.5f, 6.5f));
        transform.position = _spawnPoint;
        _exitPoint = new Vector2(-2, Random.Range(6.5f, 8f));
        _direction = (_exitPoint - _spawnPoint).normalized;
    }

    private void Update()
    {
        transform.position += (Vector3)_direction * speed * Time.deltaTime;
        // Only x is tested, because the direction runs straight from spawn to exit.
        if (transform.position.x < _exitPoint.x)
        {
            Destroy(gameObject);
        }
    }
}

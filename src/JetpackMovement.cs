/*
 * Spawns the object above the view at a random x, flies it toward a point above its target (the
 * player when playerTarget is set), and once a difficulty-scaled stay time passes sends it upward
 * and destroys it at the spawn height.
 */
using UnityEngine;

public class JetpackMovement : MonoBehaviour {

    public float maxSpeed = 5f;
    public float yOffset = 2f;
    
    public float targetRadius = 3f;
    public bool playerTarget = true;
    [RangeFloat]
    public RangeFloat stayTime;
    public Transform target;

    private float _elapsedTime = 0f;

    private Vector2 _linearVelocity = Vector2.zero;
    private bool exit;
    
    float _minY;
    float _exitY;
    
    void Start() {
        // The spawn and exit height is twice orthographicSize (the view's height) plus yOffset.
        _exitY = yOffset + Camera.main.orthographicSize * 2f;

        var x = Random.Range(0f, Camera.main.GetOrtographicSizeWidth() * 2f);
        transform.position = new Vector3(x, _exitY, 0f);
        
        // The point the object chases is never lower than the water surface.
        _minY = Water2D.GetWater2D().waterHeight;

        if (playerTarget) {
            target = Mambo.GetPlayer().transform;
        }
    }
    
    void Update() {
        _elapsedTime += Time.deltaTime;

        if (_elapsedTime >= stayTime.LerpByGameDifficulty()) {
            exit = true;
        }

        if (exit) {
            // Destruction waits until an exiting object climbs back to its spawn height.
            if (transform.position.y >= _exitY) {
                Destroy(gameObject);
                return;
            }
        }

        var targetPosition = new Vector2(target.position.x, Mathf.Max(_minY, target.position.y + targetRadius));
        var dir = (targetPosition - (Vector2)transform.position).normalized;

        if (exit) {
            // While exiting, vertical direction is forced to 1, but x still steers toward the
            // target.
            dir.y = 1f;
        }

        // Velocity changes by at most maxSpeed per second, so from rest it takes about one second
        // to reach full speed; at maxSpeed 5 and 60 fps each frame adds about 0.083.
        _linearVelocity = Vector2.MoveTowards(_linearVelocity, dir * maxSpeed, Time.deltaTime * maxSpeed);

        transform.Translate(_linearVelocity * Time.deltaTime);
    }
}

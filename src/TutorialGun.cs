/*
 * Moves straight toward where the player stood at Start at 5 units per second and destroys itself
 * when it leaves the camera view grown by 2 units per side. It raises the tutorial trigger event
 * on any 2D trigger contact.
 */
using UnityEngine;
public class TutorialGun : MonoBehaviour
{
	private Vector2 _direction;
	private Rect _screenBoundsRect;

	private void Start()
	{
		Vector3 playerPosition = Mambo.GetPlayer().transform.position;
		_direction = (Vector2)(playerPosition - base.transform.position).normalized;
		Camera camera = Camera.main;
		float margin = 2f;
		float halfHeight = camera.orthographicSize;
		float halfWidth = halfHeight * camera.aspect;
		halfHeight += margin;
		halfWidth += margin;
		// The bounds are fixed at Start: ortho size 5 and aspect 2 give a 24 by 14 rectangle.
		_screenBoundsRect = new Rect(camera.transform.position.x - halfWidth, camera.transform.position.y - halfHeight, halfWidth * 2f, halfHeight * 2f);
	}

	private void Update()
	{
		base.transform.position += (Vector3)_direction * 5f * Time.deltaTime;
		if (!_screenBoundsRect.Contains(base.transform.position))
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		EventManager.instance.onTutorialPlayerTriggerEnter.Invoke();
	}
}

using UnityEngine;

/// <summary>
/// A shot or an explosion that hits what it touches. A player's gun hits enemies; an enemy gun
/// hits the player (who may be dodging) or the player's extension. A shot (speed above 0) flies
/// from where it spawns toward targetPosition and on past it, and is spent by its first hit or
/// when it leaves the screen; an explosion (speed 0) stays and hits everything it touches.
/// </summary>
public class Gun : MonoBehaviour
{
	public int firePower;
	public bool enemyGun;
	public bool isCritical;
	public bool isGrenadeGun;
	public bool omitInvulnerability;
	public bool canBeDodged = true;
	public Vector2 targetPosition;

	/// <summary>
	/// Units per second along the direction to targetPosition.
	/// </summary>
	public float speed;

	private Vector2 _direction;
	private bool _spent;

	private void Start()
	{
		_direction = (targetPosition - (Vector2)transform.position).normalized;
	}

	private void Update()
	{
		if (speed <= 0f || _direction == Vector2.zero)
		{
			return;
		}

		transform.position += (Vector3)(_direction * speed * Time.deltaTime);

		// Spent two units past the edges of the view.
		Camera camera = Camera.main;
		if (camera != null)
		{
			Vector3 center = camera.transform.position;
			float halfHeight = camera.orthographicSize + 2f;
			float halfWidth = camera.orthographicSize * camera.aspect + 2f;
			if (Mathf.Abs(transform.position.x - center.x) > halfWidth || Mathf.Abs(transform.position.y - center.y) > halfHeight)
			{
				Destroy(gameObject);
			}
		}
	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		if (_spent)
		{
			return;
		}

		bool hit = enemyGun ? HitPlayer(other) : HitEnemy(other);

		if (hit && speed > 0f)
		{
			_spent = true;
			Destroy(gameObject);
		}
	}

	private bool HitEnemy(Collider2D other)
	{
		Enemy enemy = other.GetComponentInParent<Enemy>();
		if (enemy != null && enemy.CanSolveGunCollision())
		{
			enemy.GunHit(this);
			return true;
		}
		return false;
	}

	private bool HitPlayer(Collider2D other)
	{
		if (other.gameObject.layer == LayerMask.NameToLayer("Player"))
		{
			Mambo mambo = Mambo.GetPlayer();
			if (!mambo.canBeShot)
			{
				return false;
			}

			// A roll dodges the shots it can, and the dodge is counted instead of the hit.
			if (mambo.isDodging && canBeDodged && !omitInvulnerability)
			{
				mambo.dodges++;
				return false;
			}

			mambo.GunHit(this);
			return true;
		}

		if (other.gameObject.layer == LayerMask.NameToLayer("PlayerExtension"))
		{
			PlayerExtension extension = other.GetComponentInParent<PlayerExtension>();
			if (extension != null)
			{
				extension.GunHit(this);
				return true;
			}
		}
		return false;
	}
}

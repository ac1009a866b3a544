/*
 * Base behaviour for pickups. On Start it activates either the terrain or the water colliders,
 * followers and shadow, depending on the player vehicle's navigation; it also launches the item
 * upward and can attach trail particles. Each frame, if the magnet skill is equipped and the
 * player is within 5 units, the item is caught: colliders and followers turn off, physics position
 * is frozen, and the item is pulled toward the player at growing speed. Touching the Player layer
 * spawns effects, calls the subclass's OnPlayerPickItem, then destroys the item.
 */
using UnityEngine;

abstract public class Item : MonoBehaviour {

	public bool trailParticles;

	public bool pickUpEffect;
	public bool pickUpParticles;

	public Rigidbody2D rigidBody;

	public Transform terrainCollider;
	public Transform waterCollider;

	public Transform shadow;

	public TerrainFollower terrainFollower;
	public TerrainCircleCollider terrainCircleCollider;
	public WaterFollower waterFollower;

	public bool isAffectedByMagnet = true;

	protected Mambo _player;

	private bool _isMagnetEquipped;
	private bool _isCaughtByMagnet;
	private float _elapsedMagnet;

	protected virtual void Start () {
		_player = Mambo.GetPlayer ();

		if (_player.vehicle.navigation == MamboVehicle.Navigation.Water) { //On Water
			terrainCollider.gameObject.SetActive (false);
			waterCollider.gameObject.SetActive (true);

			shadow.gameObject.SetActive (false);

			if (terrainFollower != null)
				terrainFollower.enabled = false;
			if (terrainCircleCollider != null)
				terrainCircleCollider.enabled = false;
			if (waterFollower != null)
				waterFollower.enabled = true;
		} else {
			terrainCollider.gameObject.SetActive (true);
			waterCollider.gameObject.SetActive (false);

			shadow.gameObject.SetActive (true);

			if (terrainFollower != null)
				terrainFollower.enabled = true;
			if (terrainCircleCollider != null)
				terrainCircleCollider.enabled = true;
			if (waterFollower != null)
				waterFollower.enabled = false;
		}

		// Subclasses that override Start call base first and may then replace this launch
		// velocity.
		rigidBody.velocity = Vector2.up * 8f;

		//Particles
		if (trailParticles) {
			Transform trail = Instantiate (SfxManager.instance.particlesStar);
			trail.SetParent (transform, false);
			trail.localPosition = Vector3.zero;

		}
		//Magnet
		if (isAffectedByMagnet) {
			// Read once at Start, so a magnet equipped later does not affect items already
			// spawned.
			_isMagnetEquipped = _player.body.IsSkillEquipped (SkillData.Type.Magnet);
		} else {
			_isMagnetEquipped = false;
		}
	}

	protected void Update () {
		//Magnet
		if (isAffectedByMagnet && !_isCaughtByMagnet && _isMagnetEquipped) {
			float sqrDistance = ((Vector2)(_player.transform.position - transform.position)).sqrMagnitude;
			// Squared distance is compared, so 25 means a radius of 5 world units.
			if (sqrDistance <= 25) {
				_isCaughtByMagnet = true;

				waterCollider.gameObject.SetActive (false);
				waterFollower.enabled = false;
				terrainCollider.gameObject.SetActive (false);
				terrainFollower.enabled = false;

				rigidBody.constraints = RigidbodyConstraints2D.FreezeRotation | RigidbodyConstraints2D.FreezePositionX | RigidbodyConstraints2D.FreezePositionY;
				_elapsedMagnet = 0;
			}
		}
		if (_isCaughtByMagnet) {
			// The step per frame is elapsed seconds times 4, so the pull accelerates: after 0.5 s
			// each frame moves up to 2 units.
			transform.position = Vector2.MoveTowards (transform.position, _player.transform.position, _elapsedMagnet * 4f);
			_elapsedMagnet += Time.deltaTime;
		}
	}

	abstract protected void OnPlayerPickItem ();

	protected void InstantiateEffects() {
		if (pickUpEffect) {
			Instantiate (SfxManager.instance.sfxHaloPick).position = transform.position;
			Instantiate (SfxManager.instance.sfxPickCoin).position = transform.position;
		}
		//Particles
		if (pickUpParticles) {
			Instantiate (SfxManager.instance.particlesPickUp).position = transform.position;
		}
	}

	private void OnTriggerEnter2D (Collider2D other) {
		if (other.gameObject.layer == LayerMask.NameToLayer("Player")) {
			InstantiateEffects ();
			OnPlayerPickItem ();
			Destroy (gameObject);
		}
	}
}

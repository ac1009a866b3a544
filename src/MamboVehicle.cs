/*
 * Base for vehicles the player rides. Awake sets the horizontal range the player may occupy, and
 * Start can lift the player so the vehicle's terrain or water colliders are not below the terrain
 * height. Each Update turns the vehicle's x position into scroll speeds for terrain, water and
 * parallax, scaled by a bonus that grows while the player goes unhit. FixedUpdate can push the
 * player sideways, and LateUpdate measures velocity. A coroutine polls health, and reaching zero
 * either switches back to the stage's start vehicle or calls the subclass Die.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public abstract class MamboVehicle : MonoBehaviour {
	
	/// <summary>
	/// Upper clamp for the unhit speed multiplier computed in Update.
	/// </summary>
	public static float maxBonusSpeed = 2f;
	
	public VehicleData data;
	public Mambo player;

	public enum Navigation {
		Terrain = 0,
		Water = 1,
		Air = 2
	}
	public Navigation navigation = Navigation.Terrain;
	public bool secureNavigationHeight = true;
	public EntityMaterialType material = EntityMaterialType.None;

	public bool isRidingVehicle;
	public AudioClip audioClipEntry;
	private bool _diedByOutOfEnergy = false;

	[Header("Velocity")]
	private Vector2 _velocity = Vector2.zero;
	/// <summary>
	/// Set in LateUpdate from frame displacement; it stays zero until a frame with positive
	/// deltaTime.
	/// </summary>
	public Vector2 velocity {
		get {
			return _velocity;
		}
	}

	private Vector2 _previousPosition;

	[Header("Auto Move X")]
	public bool isAutoMovementXEnabled = false;
	public float autoMovementVelocityX = 0f;
	public float autoMovementMinVelocityX = 0f;
	public float autoMovementMaxVelocityX = 0f;
	public bool clampAutoMovementX = true;

	/// <summary>
	/// Protected so DieByOutOfEnergy can lower it to -5, letting the player pass the left edge.
	/// </summary>
	protected float _minPositionX;
	public float minPositionX {
		get {
			return _minPositionX;
		}
	}
	protected float _maxPositionX;
	public float maxPositionX {
		get {
			return _maxPositionX;
		}
	}

	[Header("Auto Parallax")]
	public bool isAutoParallaxEnabled = true;
	public float autoParallaxSpeed;
	public float autoParallaxMinSpeed;
	public float autoParallaxMaxSpeed;
	/// <summary>
	/// Moves toward the target multiplier by at most one unit per second of scaled time.
	/// </summary>
	[SerializeField] private float _autoParallaxBonusSpeed = 1f;

	protected virtual void Awake () {
		_minPositionX = 2f;
		// Example: if GetOrtographicSizeWidth returns 8, the range is 2 to 16 − 2 = 14.
		_maxPositionX = (CameraExtension.GetOrtographicSizeWidth(Camera.main) * 2f) - _minPositionX;
	}

	protected virtual void Start () {
		//ADJUST Y VEHICLE HEIGHT BY TERRANS OR WATER COLLIDER BOUNDS
		if (secureNavigationHeight) {
			Mambo mambo = Mambo.GetPlayer();
			
			// Air navigation keeps -1, as does an unknown layer name from NameToLayer, and either
			// case skips the adjustment.
			int layerIndexNavigation = -1;
			if (navigation == MamboVehicle.Navigation.Terrain) {
				layerIndexNavigation = LayerMask.NameToLayer("TerrainCollider");
			} else if (navigation == MamboVehicle.Navigation.Water) {
				layerIndexNavigation = LayerMask.NameToLayer("WaterCollider");
			}
			
			if (layerIndexNavigation >= 0) {
				List<Transform> colliders = transform.GetChildrenByLayerIndex(layerIndexNavigation);
				
				Vector3 targetHeightPosition = mambo.transform.position;
				
				for (int i = 0; i < colliders.Count; i++) {
					Transform collider = colliders[i];
					
					Collider2D[] colliders2D = collider.GetComponents<Collider2D>();
					if (colliders2D != null) {
						for (int j = 0; j < colliders2D.Length; j++) {
							Collider2D collider2D = colliders2D[j];
							// Finds the lowest bottom of every 2D collider on the returned
							// children, starting from the player's y, so the result is never above
							// the player.
							targetHeightPosition.y = Mathf.Min(collider2D.bounds.min.y, targetHeightPosition.y);
						}
					}
				}
				
				Terrain2D terrain = Terrain2D.GetTerrain2D();
				float terrainYAtCurrentX = terrain.GetHeight(targetHeightPosition.x);
				// Example: if the terrain at that x is 1.5 above the lowest bottom, the player
				// moves up 1.5; if the bottom is already higher, nothing moves. Terrain height is
				// used for water navigation too.
				float distance = terrainYAtCurrentX - targetHeightPosition.y;
				
				if (distance > 0f) {
					Vector3 newPosition = mambo.transform.position;
					newPosition.y += distance;
					mambo.transform.position = newPosition;
				}
			}
		}
	}

	protected virtual void OnEnable () {
		// Cleared on each enable, and a new health poll is started.
		_diedByOutOfEnergy = false;
		StartCoroutine(CheckHealth());
	}

	protected virtual void OnDisable () {
		if (_diedByOutOfEnergy) {
			// Touch is given back only when DieByOutOfEnergy had turned it off.
			ScreenTouchManager.instance.isTouchEnabled = true;
		}
	}

	/// <summary>
	/// Checks every frame, but only refreshes the bars and tests for zero when the value has
	/// changed since the last check.
	/// </summary>
	private IEnumerator CheckHealth () {
		HealthBar healthBar = GetHealthBar();
		int lastHealth = healthBar.health;
		while (true) {
			if (lastHealth != healthBar.health) {
				healthBar.UpdateBars();
				if (healthBar.health == 0) {
					OutOfHealth();
				}
				lastHealth = healthBar.health;
			}
			yield return null;
		}
	}

	private void FixedUpdate () {
		//AUTO MOVEMENT X
		if (isAutoMovementXEnabled) {
			if (clampAutoMovementX) {
				// The clamp writes back into the public field, so an out-of-range value set
				// elsewhere is corrected here.
				autoMovementVelocityX = Mathf.Clamp(autoMovementVelocityX, autoMovementMinVelocityX, autoMovementMaxVelocityX);
			}
			float translation = autoMovementVelocityX * Time.deltaTime;
			Vector2 position = (Vector2)player.transform.position;
			position.x += translation;
			// Kept within the range from Awake, whose lower bound may have been lowered by the
			// out-of-energy path.
			position.x = Mathf.Clamp(position.x, minPositionX, maxPositionX);
			
			player.transform.position = position;
		}
	}

	protected virtual void Update () {
		ParallaxContainer parallax = ParallaxContainer.GetParallax();
		Water2D water = Water2D.GetWater2D();
		Terrain2D terrain = Terrain2D.GetTerrain2D();
		
		// The screen fraction at which scrolling switches from its starting ramp to the min–max
		// range; with 2 and 14 it is about 0.143.
		float maxAllowedSpeedMoving = _minPositionX / _maxPositionX;
		
		//AUTO PARALLAX
		if (isAutoParallaxEnabled) {
			// The vehicle's x divided by twice the camera width; when this is disabled,
			// autoParallaxSpeed keeps whatever value it was given elsewhere.
			autoParallaxSpeed = transform.position.x / (CameraExtension.GetOrtographicSizeWidth(Camera.main) * 2f);
		}
		
		// Example: an elapsedFromLastHit of 25 gives a target of 1.5, and 50 or more caps at 2;
		// MoveTowards then takes up to a second of scaled time to go from 1 to 2.
		float playerMultiplierSpeed = Mathf.Clamp(1f + (player.elapsedFromLastHit / 50f), 1f, maxBonusSpeed);
		_autoParallaxBonusSpeed = Mathf.MoveTowards(_autoParallaxBonusSpeed, playerMultiplierSpeed, Time.deltaTime);
		
		if (autoParallaxSpeed < maxAllowedSpeedMoving) {
			// At or left of zero, all scrolling stops.
			if (autoParallaxSpeed <= 0f) {
				terrain.terrainSpeed = 0f;
				water.waterSpeed = 0f;
				parallax.parallaxSpeed = 0f;
			} else {
				// Example: a fraction of 0.0715 against a threshold of 0.143 gives an amount of
				// 0.5, so half of autoParallaxMinSpeed.
				float amount = autoParallaxSpeed / maxAllowedSpeedMoving;
				float parallaxSpeed = Mathf.Lerp(0f, autoParallaxMinSpeed, amount);
				terrain.terrainSpeed = parallaxSpeed * _autoParallaxBonusSpeed;
				water.waterSpeed = parallaxSpeed * _autoParallaxBonusSpeed;
				parallax.parallaxSpeed = parallaxSpeed * _autoParallaxBonusSpeed;
			}
		} else {
			// Mathf.Lerp clamps the excess to 0–1; an excess of 0.5 lands halfway between min and
			// max speed.
			float speedPortion = autoParallaxSpeed - maxAllowedSpeedMoving;
			float parallaxSpeed = Mathf.Lerp(autoParallaxMinSpeed, autoParallaxMaxSpeed, speedPortion);
			terrain.terrainSpeed = parallaxSpeed * _autoParallaxBonusSpeed;
			water.waterSpeed = parallaxSpeed * _autoParallaxBonusSpeed;
			parallax.parallaxSpeed = parallaxSpeed * _autoParallaxBonusSpeed;
		}

		if (GameManager.instance.mainMission.isComplete || GameManager.instance.mainMission.isFailed) {
			// Once the mission ends, any vehicle other than on-foot returns the player to foot.
			if (data.type != VehicleData.Type.OnFoot) {
				player.ChangeVehicle(VehicleData.Type.OnFoot, false);
			}
		}
	}

	private void LateUpdate() {
		// Skipping frames with zero deltaTime (for example at timeScale 0) avoids dividing by
		// zero, but the previous position is still updated.
		if (Time.deltaTime > 0) {
			_velocity = ((Vector2)transform.position - _previousPosition) / Time.deltaTime;
		}
		_previousPosition = transform.position;
	}

	public abstract HealthBar GetHealthBar();
	public abstract Magazine GetMagazine();
	public abstract GrenadeSlot GetGrenadeSlot();

	public abstract void DidHit(Gun gun);

	/// <summary>
	/// Losing health on any vehicle other than the stage's start vehicle returns the player to that
	/// vehicle, and only the start vehicle dies.
	/// </summary>
	protected void OutOfHealth () {
		if (GameManager.instance.stage.startVehicle != data.type) {
			player.ChangeVehicle(GameManager.instance.stage.startVehicle, false);
		} else {
			Die();
		}
	}

	protected abstract void Die();

	/// <summary>
	/// Shows the message, blocks touch, and lowers the left bound to -5 so the player can leave the
	/// screen; the coroutine fails the game once x drops below -4.
	/// </summary>
	protected void DieByOutOfEnergy () {

		MessageEntryHUD messageEntry = CanvasHUD.GetHUD().messageEntry;

		messageEntry.Show("Out of energy!", messageEntry.outOfEnergySprite);

		ScreenTouchManager.instance.isTouchEnabled = false;
		_minPositionX = -5f;
		_diedByOutOfEnergy = true;
		StartCoroutine(DieByOutOfEnergyCoroutine());
	}

	private IEnumerator DieByOutOfEnergyCoroutine () {
		while (true) {

			if (transform.position.x < -4f) {
				// Runs at most once, because the loop breaks right after.
				GameManager.instance.Die(4f);
				EventManager.instance.onGameFail.Invoke();
				GameManager.instance.dieAnimationPlayed = true;
				break;
			}

			yield return null;
		}
	}
}

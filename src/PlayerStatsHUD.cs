/*
 * Shows which ammo gauge and which power-up icons apply to the player's current vehicle, weapon
 * and power-ups. UpdateInfo recomputes everything from the player. It runs in Start, on re-enable
 * after Start, and on each body-initialized, vehicle, weapon or power-up event it listens to while
 * enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerStatsHUD : MonoBehaviour {
	public Transform cartridgeBeltHUD;
	public Transform magazineHUD;
	public Transform flameBottleHUD;
	public Transform cannonLaserHUD;
	public Transform powerUpVehicleIcon;
	public Transform powerUpInfiniteAmmoIcon;
	public Transform powerUpFireRateIcon;
	public Transform powerUpWeaponFlamethrowerIcon;
	public Transform powerUpWeaponRocketLauncherIcon;

	/// <summary>
	/// The first OnEnable runs before Start, so its refresh is skipped and Start does the first
	/// one.
	/// </summary>
	private bool _initialized = false;

	void Start () {
		UpdateInfo ();
		_initialized = true;
	}

	void OnEnable () {
		EventManager.instance.onMamboBodyInitialized.AddListener (OnMamboBodyInitialized);
		EventManager.instance.onVehicleChangedEvent.AddListener (OnVehicleChanged);
		EventManager.instance.onWeaponChange.AddListener (OnWeaponChange);
		EventManager.instance.onPowerUpChange.AddListener (OnPowerUpChange);

		if (_initialized) {
			UpdateInfo ();
		}
	}

	void OnDisable () {
		EventManager.instance.onMamboBodyInitialized.RemoveListener (OnMamboBodyInitialized);
		EventManager.instance.onVehicleChangedEvent.RemoveListener (OnVehicleChanged);
		EventManager.instance.onWeaponChange.RemoveListener (OnWeaponChange);
		EventManager.instance.onPowerUpChange.RemoveListener (OnPowerUpChange);
	}

	private void OnMamboBodyInitialized () {
		UpdateInfo ();
	}

	private void OnVehicleChanged (bool showEntry) {
		UpdateInfo ();
	}

	private void OnWeaponChange () {
		UpdateInfo ();
	}

	private void OnPowerUpChange () {
		UpdateInfo ();
	}

	private void UpdateInfo () {
		Mambo mambo = Mambo.GetPlayer ();
		MamboBody body = mambo.body;
		VehicleData vehicle = mambo.vehicle.data;

		bool showMagazine = false;
		bool showCartridgeBelt = false;
		bool showFlameBottle = false;
		bool showCannonLaser = false;

		// Iron armor shows only the cannon laser gauge and ignores the weapon's ammo. Otherwise
		// one gauge is chosen by ammo type: bullets and rockets share the magazine, and any other
		// type shows no gauge.
		if (vehicle.type == VehicleData.Type.IronArmor) {
			showCannonLaser = true;
		} else {
			AmmoData ammoType = mambo.body.weaponData.ammo;

			switch (ammoType.ammoType) {
				case AmmoData.AmmoType.Bullet:
					showMagazine = true;
					break;
				case AmmoData.AmmoType.Cartridge:
					showCartridgeBelt = true;
					break;
				case AmmoData.AmmoType.Flame:
					showFlameBottle = true;
					break;
				case AmmoData.AmmoType.Rocket:
					showMagazine = true;
					break;
			}
		}

		magazineHUD.gameObject.SetActive (showMagazine);
		cartridgeBeltHUD.gameObject.SetActive (showCartridgeBelt);
		flameBottleHUD.gameObject.SetActive (showFlameBottle);
		cannonLaserHUD.gameObject.SetActive (showCannonLaser);

		// The vehicle power-up icon is always hidden here.
		powerUpVehicleIcon.gameObject.SetActive (false);
		// The power-up and weapon icons show only while the body object is active, so an inactive
		// body hides them all.
		powerUpInfiniteAmmoIcon.gameObject.SetActive (body.gameObject.activeSelf && body.IsPowerUpEnabled(MamboBody.MamboBodyPowerUpType.InfiniteAmmo));
		powerUpFireRateIcon.gameObject.SetActive (body.gameObject.activeSelf && body.IsPowerUpEnabled(MamboBody.MamboBodyPowerUpType.FastShots));
		powerUpWeaponFlamethrowerIcon.gameObject.SetActive (body.gameObject.activeSelf && body.weaponData.category == WeaponData.Category.FlameThrower);
		powerUpWeaponRocketLauncherIcon.gameObject.SetActive (body.gameObject.activeSelf && body.weaponData.category == WeaponData.Category.RocketLauncher);
	}
}

/*
 * Feeds one shared equipment set to every MamboTest in mambos. Each outfit property setter stores
 * its value and at once pushes the whole set to all previews, so changing any part from code
 * rebuilds every preview. Start fills any missing part with the first inventory entry, and Update
 * applies the timeScale slider to the global clock.
 */
using UnityEngine;

public class MamboTestController : MonoBehaviour {
	
	/// <summary>
	/// The backing field is public so Unity serializes it; assigning it directly skips the reset
	/// that the property setter performs.
	/// </summary>
	[HideInInspector] public HeadData _head;
	public HeadData head {
		get {
			return _head;
		}
		set {
			_head = value;
			ResetAnimation();
		}
	}

	[HideInInspector] public GlassesData _glasses;
	public GlassesData glasses {
		get {
			return _glasses;
		}
		set {
			_glasses = value;
			ResetAnimation();
		}
	}

	/// <summary>
	/// A plain field, so assigning it triggers no reset; it is sent to each preview as the body
	/// layer.
	/// </summary>
	public TrunkData trunkNude;

	[HideInInspector] public TrunkData _trunk;
	public TrunkData trunk {
		get {
			return _trunk;
		}
		set {
			_trunk = value;
			ResetAnimation();
		}
	}

	[HideInInspector] public ArmorData _armor;
	public ArmorData armor {
		get {
			return _armor;
		}
		set {
			_armor = value;
			ResetAnimation();
		}
	}

	[HideInInspector] public BandanaData _bandana;
	public BandanaData bandana {
		get {
			return _bandana;
		}
		set {
			_bandana = value;
			ResetAnimation();
		}
	}

	[HideInInspector] public LegsData _legs;
	public LegsData legs {
		get {
			return _legs;
		}
		set {
			_legs = value;
			ResetAnimation();
		}
	}

	[HideInInspector] public BootsData _boots;
	public BootsData boots {
		get {
			return _boots;
		}
		set {
			_boots = value;
			ResetAnimation();
		}
	}

	[HideInInspector] public WeaponData _weapon;
	public WeaponData weapon {
		get {
			return _weapon;
		}
		set {
			_weapon = value;
			ResetAnimation();
		}
	}

	[HideInInspector] public GrenadeData _grenade;
	public GrenadeData grenade {
		get {
			return _grenade;
		}
		set {
			_grenade = value;
			ResetAnimation();
		}
	}

	public MamboTest[] mambos;

	/// <summary>
	/// The slider is limited to 0.1–1; the default 0.5 runs the whole game at half speed.
	/// </summary>
	[Range(0.1f, 1f)]
	public float timeScale = 0.5f;

	/// <summary>
	/// Each default goes through its setter, so Start can reset the previews up to nine times
	/// before the final call; every listed inventory array needs at least one entry and mambos must
	/// be assigned.
	/// </summary>
	private void Start () {
		if (head == null) {
			head = InventoryData.instance.heads[0];
		}
		if (glasses == null) {
			glasses = InventoryData.instance.glasses[0];
		}
		if (trunk == null) {
			trunk = InventoryData.instance.trunks[0];
		}
		if (armor == null) {
			armor = InventoryData.instance.armors[0];
		}
		if (bandana == null) {
			bandana = InventoryData.instance.bandanas[0];
		}
		if (legs == null) {
			legs = InventoryData.instance.legs[0];
		}
		if (boots == null) {
			boots = InventoryData.instance.boots[0];
		}
		if (weapon == null) {
			weapon = InventoryData.instance.weapons[0];
		}
		if (grenade == null) {
			grenade = InventoryData.instance.grenades[0];
		}
		ResetAnimation();
	}

	private void Update () {
		// Written every frame so slider changes apply live, and it affects every timed system, not
		// just the previews.
		Time.timeScale = timeScale;
	}

	public void ResetAnimation () {
		// Every preview receives the same data and then rebuilds with it.
		for (int i = 0; i < mambos.Length; i++) {
			mambos[i].headData = head;
			mambos[i].glassesData = glasses;
			mambos[i].trunkBodyData = trunkNude;
			mambos[i].trunkData = trunk;
			mambos[i].armorData = armor;
			mambos[i].bandanaData = bandana;
			mambos[i].legsData = legs;
			mambos[i].bootsData = boots;
			mambos[i].weaponData = weapon;
			mambos[i].grenadeData = grenade;
			mambos[i].ResetAnimation();
		}
	}
}

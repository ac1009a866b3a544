using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's body, built from the items equipped in PlayerStats: the outfit drawn by frame
/// animations, the summed stats, the weapon's magazine and the grenade slot, and the power-ups
/// picked up in the level. Stats, magazine and grenade slot are ready from Awake (vehicles read
/// them in theirs); the animations are set up in Start, which then raises onMamboBodyInitialized.
/// </summary>
public class MamboBody : MonoBehaviour
{
	public enum MamboBodyPowerUpType
	{
		FastShots = 10,
		InfiniteAmmo = 20,
		MultipleShots = 30
	}

	public MamboAnimationHelper animationHelper;

	[Header("Parts")]
	public SpriteAnimationManager head;
	public SpriteAnimationManager glasses;
	public SpriteAnimationManager trunkBody;
	public SpriteAnimationManager trunk;
	public SpriteAnimationManager armor;
	public SpriteAnimationManager bandana;
	public SpriteAnimationManager ribbon;
	public SpriteAnimationManager legs;
	public SpriteAnimationManager boots;
	public SpriteAnimationManager weapon;
	/// <summary>
	/// The bare torso drawn under the trunk item.
	/// </summary>
	public TrunkData trunkNude;

	[Header("Weapons")]
	public Magazine magazine = new Magazine();
	public GrenadeSlot grenadeSlot = new GrenadeSlot();
	public WeaponData weaponData;
	public GrenadeData grenadeData;
	public Transform grenadeGunSource;
	public Transform pumpSource;

	/// <summary>
	/// Seconds a power-up lasts; picking it again restarts it.
	/// </summary>
	[Header("Power ups")]
	public float powerUpDuration = 10f;

	[Header("Audio")]
	public AudioClip audioClipEmptyGrenade;

	private PlayerItemData.PlayerItemLevelStats _equippedStats;
	private Dictionary<MamboBodyPowerUpType, float> _powerUpsRemaining = new Dictionary<MamboBodyPowerUpType, float>();
	private WeaponData _equippedWeaponData;
	private int _equippedWeaponBullets;

	public PlayerItemData.PlayerItemLevelStats equippedStats
	{
		get
		{
			if (_equippedStats == null)
			{
				SetUpEquipment();
			}
			return _equippedStats;
		}
	}

	private void Awake()
	{
		if (_equippedStats == null)
		{
			SetUpEquipment();
		}
	}

	private void Start()
	{
		SetUpAnimations();
		EventManager.instance.onMamboBodyInitialized.Invoke();
	}

	private void Update()
	{
		if (_powerUpsRemaining.Count > 0)
		{
			bool changed = false;
			List<MamboBodyPowerUpType> types = new List<MamboBodyPowerUpType>(_powerUpsRemaining.Keys);
			for (int i = 0; i < types.Count; i++)
			{
				float remaining = _powerUpsRemaining[types[i]] - Time.deltaTime;
				if (remaining <= 0f)
				{
					_powerUpsRemaining.Remove(types[i]);
					changed = true;
				}
				else
				{
					_powerUpsRemaining[types[i]] = remaining;
				}
			}
			if (changed)
			{
				EventManager.instance.onPowerUpChange.Invoke();
			}
		}

		if (IsPowerUpEnabled(MamboBodyPowerUpType.InfiniteAmmo))
		{
			magazine.numBullets = magazine.maxBullets;
		}

		// A power-up weapon lasts one magazine.
		if (weaponData != _equippedWeaponData && magazine.numBullets <= 0)
		{
			RestoreEquippedWeapon();
		}
	}

	public bool IsSkillEquipped(SkillData.Type skillType)
	{
		return PlayerStats.instance.IsSkillEquipped(skillType);
	}

	public void AddPowerUp(MamboBodyPowerUpType type)
	{
		_powerUpsRemaining[type] = powerUpDuration;
		EventManager.instance.onPowerUpChange.Invoke();
	}

	public bool IsPowerUpEnabled(MamboBodyPowerUpType type)
	{
		return _powerUpsRemaining.ContainsKey(type);
	}

	/// <summary>
	/// Takes up the power-up weapon with a full magazine of its own; the equipped weapon comes
	/// back, with the bullets it had, once that magazine is empty.
	/// </summary>
	public void ChangePowerUpWeapon(WeaponPowerUpData data)
	{
		if (weaponData == _equippedWeaponData)
		{
			_equippedWeaponBullets = magazine.numBullets;
		}

		weaponData = data;
		magazine.ammo = data.ammo;
		magazine.maxBullets = data.GetCurrentStats().magSize.value;
		magazine.numBullets = magazine.maxBullets;

		SetUpAnimations();
		EventManager.instance.onWeaponChange.Invoke();
	}

	public void SetGrenadeGunTransform(Transform gunTransform)
	{
		Transform source = (grenadeGunSource != null) ? grenadeGunSource : transform;
		gunTransform.position = source.position;
		gunTransform.rotation = source.rotation;
	}

	public void SetPumpTransform(Transform pumpTransform)
	{
		Transform source = (pumpSource != null) ? pumpSource : transform;
		pumpTransform.position = source.position;
		pumpTransform.rotation = source.rotation;
	}

	private void RestoreEquippedWeapon()
	{
		weaponData = _equippedWeaponData;
		SizeMagazine();
		magazine.numBullets = _equippedWeaponBullets;

		SetUpAnimations();
		EventManager.instance.onWeaponChange.Invoke();
	}

	/// <summary>
	/// Sums the equipped stats and fills the magazine and the grenade slot.
	/// </summary>
	private void SetUpEquipment()
	{
		PlayerStats playerStats = PlayerStats.instance;
		_equippedStats = playerStats.GetEquippedStats();

		_equippedWeaponData = (WeaponData)playerStats.equippedWeapon.item;
		weaponData = _equippedWeaponData;
		grenadeData = (GrenadeData)playerStats.equippedGrenade.item;

		SizeMagazine();
		magazine.numBullets = magazine.maxBullets;

		grenadeSlot.data = grenadeData;
		grenadeSlot.maxGrenades = _equippedStats.numGrenades.value;
		grenadeSlot.numGrenades = grenadeSlot.maxGrenades;
	}

	/// <summary>
	/// The equipped weapon's magazine: the magSize stat, raised by the IncreaseMag skill's
	/// percentage.
	/// </summary>
	private void SizeMagazine()
	{
		int magSize = _equippedStats.magSize.value;
		PlayerItemData.PlayerItemSkill increaseMag = PlayerStats.instance.GetEquippedSkill(SkillData.Type.IncreaseMag);
		if (increaseMag != null)
		{
			magSize = Mathf.RoundToInt(magSize * (100f + increaseMag.value) / 100f);
		}

		magazine.ammo = _equippedWeaponData.ammo;
		magazine.maxBullets = magSize;
	}

	/// <summary>
	/// Registers each part with the animation helper under the sprite name of the item (or skin)
	/// it wears, as MamboTest does, then builds the animations.
	/// </summary>
	private void SetUpAnimations()
	{
		PlayerStats playerStats = PlayerStats.instance;
		Material defaultMaterial = new Material(Shader.Find("Sprites/Default"));

		animationHelper.ClearAll();

		PlayerStats.PlayerEquipment equippedBandana = playerStats.equippedBandana;
		PlayerStats.PlayerEquipment equippedWeapon = playerStats.equippedWeapon;

		AddPart(head, playerStats.equippedHead, defaultMaterial, animationHelper.AddTrunk);
		AddPart(bandana, equippedBandana, defaultMaterial, animationHelper.AddTrunk);
		AddPart(ribbon, equippedBandana, defaultMaterial, animationHelper.AddBandana);
		AddPart(glasses, playerStats.equippedGlasses, defaultMaterial, animationHelper.AddTrunk);
		if (trunkNude != null)
		{
			AddPart(trunkBody, new PlayerStats.PlayerEquipment(trunkNude, null), defaultMaterial, animationHelper.AddTrunk);
		}
		AddPart(trunk, playerStats.equippedTrunk, defaultMaterial, animationHelper.AddTrunk);
		AddPart(armor, playerStats.equippedArmor, defaultMaterial, animationHelper.AddTrunk);
		// A power-up weapon is drawn in its own look, not in the equipped weapon's skin.
		PlayerItemData.PlayerItemSkin weaponSkin = (weaponData == _equippedWeaponData) ? equippedWeapon.skin : null;
		AddPart(weapon, new PlayerStats.PlayerEquipment(weaponData, weaponSkin), defaultMaterial, animationHelper.AddTrunk);
		AddPart(legs, playerStats.equippedLegs, defaultMaterial, animationHelper.AddLegs);
		AddPart(boots, playerStats.equippedBoots, defaultMaterial, animationHelper.AddLegs);

		animationHelper.InitAnimations();
	}

	private void AddPart(SpriteAnimationManager part, PlayerStats.PlayerEquipment equipment, Material defaultMaterial, System.Action<string, SpriteAnimationManager> add)
	{
		if (part == null || equipment == null || equipment.item == null)
		{
			return;
		}

		Material material = equipment.item.GetSpriteMaterialBySkin(equipment.skin);
		part.GetComponent<SpriteRenderer>().material = (material != null) ? material : defaultMaterial;
		add(equipment.item.GetSpriteNameBySkin(equipment.skin), part);
	}
}

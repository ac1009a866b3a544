/*
 * Keeps one scene-wide holder of effect prefabs and the destroyed-enemy material, filled in from
 * the Inspector and read by other code through the static instance.
 */
using UnityEngine;

/// <summary>
/// Holds the effect prefabs and materials that the level spawns or applies.
/// </summary>
public class SfxManager : MonoBehaviour
{
	/// <summary>
	/// Set by the first Awake and cleared only when that same object is destroyed. Between those
	/// two points, other code reaches these assets through this field.
	/// </summary>
	public static SfxManager instance = null;

	/// <summary>
	/// The headers only group the fields in the Inspector and change nothing at run time.
	/// </summary>
	[Header("Effects")]
	public Transform sfxJump;
	public Transform sfxLanding;
	public Transform sfxPickCoin;
	public Transform sfxHaloPick;
	public Transform sfxHaloHuge;
	public Transform sfxVehicleTransformation;
	public Transform sfxVehicleReverseTransformation;
	public Transform sfxDustExplosionBig;
	public Transform sfxConvoyHit;
	public Transform sfxGunLightingBlue;

	[Header("Composites")]
	public Transform compositeBloodExplosion;
	public Transform compositeAirExplosionSmall;
	public Transform compositeAirExplosionBig;
	public Transform compositeAirExplosionHuge;
	public Transform compositeAirMetalExplosionBig;
	public Transform compositeAirWoodExplosionSmall;
	public Transform compositeTerrainExplosionSmall;
	public Transform compositeTerrainExplosionBig;
	public Transform compositeTerrainExplosionDustBig;
	public Transform compositeTerrainMetalExplosionSmall;
	public Transform compositeTerrainMetalExplosionBig;
	public Transform compositeWaterExplosionSmall;
	public Transform compositeWaterExplosionBig;
	public Transform compositeWaterSplashSmall;
	public Transform compositeWaterSplashBig;
	public Transform compositeWaterSplashImpact;
	public Transform compositeDamageFireSmall;
	public Transform compositeDamageFireBig;
	public Transform compositeDamageElectroSmall;
	public Transform compositeDamageElectroBig;
	public Transform compositeDamageElectroNoHoleSmall;
	public Transform compositeDamageElectroNoHoleBig;
	public Transform compositeGunMiss;
	public Transform compositeDodge;

	[Header("Particles")]
	public Transform particlesStar;
	public Transform particlesPickUp;

	[Header("Materials")]
	public Material materialEnemyDestroyed;

	private void Awake()
	{
		if (instance == null)
		{
			instance = this;
		}
		else if (instance != this)
		{
			// A second manager destroys its whole GameObject, along with any other components on
			// it, so the first manager's assets stay in use.
			Destroy(gameObject);
		}
	}

	private void OnDestroy()
	{
		// This check keeps a destroyed duplicate from clearing the instance that belongs to the
		// manager that remains.
		if (instance == this)
		{
			instance = null;
		}
	}
}

/*
 * Spawns configured damage visuals as a host's health drops. UpdateEffects fires each entry once
 * its threshold is reached, creating the matching SfxManager prefab as a child at the entry's
 * local offset. Convoy calls it after each hit.
 */
using System.Collections.Generic;
using UnityEngine;

public class DamageEffectSpawner : MonoBehaviour
{
	public enum Type
	{
		FireSmall = 10,
		FireBig = 20,
		ElectroSmall = 30,
		ElectroBig = 40,
		ElectroNoHoleSmall = 50,
		ElectroNoHoleBig = 60
	}

	[System.Serializable]
	public class DamageEffect
	{
		public Type type;

		[Range(0f, 1f)]
		public float healthPercentage;

		public Vector2 offset;

		/// <summary>
		/// Latch that makes each effect spawn only once; this class never resets it.
		/// </summary>
		[HideInInspector]
		public bool fired;
	}

	public List<DamageEffect> effects = new List<DamageEffect>();

	public Transform CreateDamageEffect(Type type)
	{
		switch (type)
		{
			case Type.FireSmall:
				return Instantiate(SfxManager.instance.compositeDamageFireSmall);
			case Type.FireBig:
				return Instantiate(SfxManager.instance.compositeDamageFireBig);
			case Type.ElectroSmall:
				return Instantiate(SfxManager.instance.compositeDamageElectroSmall);
			case Type.ElectroBig:
				return Instantiate(SfxManager.instance.compositeDamageElectroBig);
			case Type.ElectroNoHoleSmall:
				return Instantiate(SfxManager.instance.compositeDamageElectroNoHoleSmall);
			case Type.ElectroNoHoleBig:
				return Instantiate(SfxManager.instance.compositeDamageElectroNoHoleBig);
			default:
				// Unknown enum values yield null, and UpdateEffects still marks that entry as
				// fired.
				return null;
		}
	}

	public void UpdateEffects(float healthPercentage)
	{
		for (int i = 0; i < effects.Count; ++i)
		{
			DamageEffect effect = effects[i];

			// For example, with thresholds 0.8 and 0.4, a drop to 0.6 fires the first entry and a
			// later drop to 0.2 fires the second. A single drop straight to 0.2 fires both.
			if (effect.fired == false && healthPercentage <= effect.healthPercentage)
			{
				effect.fired = true;

				Transform effectPrefab = CreateDamageEffect(effect.type);

				if (effectPrefab != null)
				{
					effectPrefab.SetParent(transform);
					effectPrefab.position = transform.TransformPoint(effect.offset);
					effectPrefab.localRotation = Quaternion.identity;
				}
			}
		}
	}

	private void OnDrawGizmos()
	{
		Gizmos.color = new Color(1f, 0.6f, 0f);

		for (int i = 0; i < effects.Count; ++i)
		{
			DamageEffect effect = effects[i];
			Gizmos.DrawWireSphere(transform.position + (Vector3)effect.offset, 0.2f);
		}
	}
}

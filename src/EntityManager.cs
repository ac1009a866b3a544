using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the level's item and extension prefabs, and drops the coins of destroyed enemies.
/// </summary>
public class EntityManager : MonoBehaviour
{
	public static EntityManager instance = null;

	[Header("Player extensions")]
	public Transform convoy;
	public HealthBar playerExtensionHealthBar;

	[Header("Items")]
	public ItemCoin itemCoin;
	public Transform itemVehicle;
	public Transform itemHealth;
	public Transform itemEnergy;
	public Transform itemGrenade;
	public Transform itemFastShots;
	public Transform itemInfiniteAmmo;
	public Transform itemRocketLauncher;
	public Transform itemFlameThrower;
	public Transform itemDefuser;
	public Transform itemTime;

	[Header("Prisoners")]
	public List<PrisionerJail> prisionerJails = new List<PrisionerJail>();

	private void Awake()
	{
		if (instance == null)
		{
			instance = this;
		}
		else if (instance != this)
		{
			Destroy(gameObject);
		}
	}

	private void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
	}

	public ItemDefuser[] GetItemDefusersInScene()
	{
		return FindObjectsOfType<ItemDefuser>();
	}

	/// <summary>
	/// Drops one coin per unit of money at the position; each coin pops out on its own.
	/// </summary>
	public void InstantiateMoney(int coins, Vector3 position)
	{
		for (int i = 0; i < coins; i++)
		{
			Instantiate(itemCoin, position, Quaternion.identity);
		}
	}
}

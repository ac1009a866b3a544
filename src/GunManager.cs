using UnityEngine;

/// <summary>
/// Holds the gun prefabs that code spawns without a weapon of its own: a dummy carrying fire
/// power into a GunHit, and the explosions that hit what they touch.
/// </summary>
public class GunManager : MonoBehaviour
{
	public static GunManager instance = null;

	public Transform gunDummy;
	public Transform gunExplosionBig;
	public Transform gunExplosionWholeScreen;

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
}

/*
 * Holds a grenade type and a count that its setter keeps within zero and maxGrenades.
 */
using UnityEngine;

[System.Serializable]
public class GrenadeSlot {
	public GrenadeData data;
	public int maxGrenades;

	private int _numGrenades;
	public int numGrenades {
		get { return _numGrenades; }
		set { _numGrenades = Mathf.Clamp(value, 0, maxGrenades); }
	}
}

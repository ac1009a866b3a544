/*
 * Pairs ammo data with a bullet count whose setter caps any assigned value at maxBullets.
 */
using UnityEngine;

[System.Serializable]
public class Magazine {

    public AmmoData ammo;
    public int maxBullets;
    private int _numBullets;

    public int numBullets {
        get {
            return _numBullets;
        }
        set {
            // Example: with maxBullets 30, assigning 45 stores 30.
            _numBullets = Mathf.Min(value, maxBullets);
        }
    }    
}

// Stand-in for the ad network's interstitials: no ad network here, so no interstitial is ever available unless a test calls SetAvailableForTest.
using UnityEngine;


/// <summary>
/// Full-screen ads between screens. Created on the first read of instance and kept across scenes.
/// </summary>
public class AdInterstitialManager : MonoBehaviour
{
	private static AdInterstitialManager _instance = null;

	public static AdInterstitialManager instance
	{
		get
		{
			if (_instance == null)
			{
				GameObject go = new GameObject("AdInterstitialManager");
				_instance = go.AddComponent<AdInterstitialManager>();
				DontDestroyOnLoad(go);
			}
			return _instance;
		}
	}

	private bool _isAvailable = false;

	void Awake()
	{
		if (_instance == null || _instance == this)
		{
			_instance = this;
			DontDestroyOnLoad(gameObject);
		}
		else
		{
			Destroy(gameObject);
		}
	}

	void OnDestroy()
	{
		if (_instance == this)
		{
			_instance = null;
		}
	}

	/// <summary>
	/// For tests only: an ad network with ads to show (true) or none, as here (false).
	/// </summary>
	public void SetAvailableForTest(bool available)
	{
		_isAvailable = available;
	}

	public bool IsInterstitialAvailable(AdInterstitialTarget target)
	{
		return _isAvailable;
	}

	public void RequestInterstitial(AdInterstitialTarget target)
	{
		Debug.Log("[AdInterstitialManager] Would request a " + target + " interstitial: " + (_isAvailable ? "available" : "no ad network"));
	}

	public void ShowInterstitial(AdInterstitialTarget target)
	{
		if (IsInterstitialAvailable(target))
			Debug.Log("[AdInterstitialManager] Would show a " + target + " interstitial");
		else
			Debug.Log("[AdInterstitialManager] No " + target + " interstitial to show");
	}
}

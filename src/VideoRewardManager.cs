// Stand-in for the ad network's rewarded videos: no ad network here, so no video completes unless a test calls SetAvailableForTest.
using System.Collections;
using UnityEngine;


/// <summary>
/// Rewarded videos. Each request gets an id; a completed video raises
/// EventManager.onVideoRewardSuccessEvent with it on the next frame. Created on the first read of
/// instance and kept across scenes.
/// </summary>
public class VideoRewardManager : MonoBehaviour
{
	private static VideoRewardManager _instance = null;

	public static VideoRewardManager instance
	{
		get
		{
			if (_instance == null)
			{
				GameObject go = new GameObject("VideoRewardManager");
				_instance = go.AddComponent<VideoRewardManager>();
				DontDestroyOnLoad(go);
			}
			return _instance;
		}
	}

	private bool _isAvailable = false;
	private int _lastRequestID = 0;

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
	/// For tests only: an ad network whose videos play to the end (true) or none, as here (false).
	/// </summary>
	public void SetAvailableForTest(bool available)
	{
		_isAvailable = available;
	}

	/// <summary>
	/// Returns the request's id, which the success event carries if the video is played to the end.
	/// </summary>
	public int RequestAndPlayVideo(bool play, DeltaDNAManager.AdReward reward)
	{
		int requestID = ++_lastRequestID;
		if (_isAvailable && play)
		{
			Debug.Log("[VideoRewardManager] Would play video #" + requestID + " for " + reward);
			StartCoroutine(CompleteVideo(requestID));
		}
		else
		{
			Debug.Log("[VideoRewardManager] Would request video #" + requestID + " for " + reward + (_isAvailable ? ", not played" : ": no ad network, no video"));
		}
		return requestID;
	}

	private IEnumerator CompleteVideo(int requestID)
	{
		yield return null;
		EventManager.instance.onVideoRewardSuccessEvent.Invoke(requestID);
	}
}

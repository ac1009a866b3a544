// Stand-in for the device's cloud sign-in: signed in exactly when the cloud saves stand-in is available (GAME_CLOUD_DIR set), else sign-in fails.
using System;
using UnityEngine;

using SaveGame;


/// <summary>
/// Sign-in to the cloud saves account.
/// </summary>
public static class CloudLogin
{
	public static bool IsLogged()
	{
		return StorageUtilsImplAndroid.GetCloudFolder() != null;
	}

	/// <summary>
	/// Always calls back, with true when signed in.
	/// </summary>
	public static void Login(Action<bool> callback)
	{
		bool logged = IsLogged();
		Debug.Log("[CloudLogin] Sign-in requested: " + (logged ? "signed in" : "failed, no cloud account"));
		callback(logged);
	}
}

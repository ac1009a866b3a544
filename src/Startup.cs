using System.Collections;
using UnityEngine;

/// <summary>
/// The first scene's script: connects the cloud saves when signed in, loads the player, starts the
/// store and goes to the menu.
/// </summary>
public class Startup : MonoBehaviour
{
	private IEnumerator Start()
	{
		if (CloudLogin.IsLogged())
		{
			yield return StartCoroutine(SaveGameManager.instance.InitRemoteStorage());
		}

		PlayerStats.instance.Load();
		while (!PlayerStats.instance.isInitialized)
		{
			yield return null;
		}
		// Keeps the loaded player, new or repaired, on disk.
		PlayerStats.instance.Save();

		IAPManager.instance.InitializeUnityPurchases();
		Loading.LoadNextScene("Menu");
	}
}

/*
 * Review prompt whose button sends a GUI analytics event, opens the store page for this app's
 * identifier, marks the game as reviewed, saves and closes.
 */
using UnityEngine;
using SmartLocalization;
using UnityEngine.UI;

public class UIReviewGamePanel : UIForm
{
	public void OnReviewButtonClicked()
	{
		DeltaDNAManager.SendUseGUIEvent("votar_tienda");

		Application.OpenURL("market://details?id=" + Application.identifier);

		PlayerStats.instance.gameReviewed = true;
		PlayerStats.instance.Save();

		PopForm();
	}
}

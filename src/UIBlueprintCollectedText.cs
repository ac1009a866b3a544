/*
 * Writes an item's blueprint progress every frame. It shows a max-reached text when no blueprints
 * are required, otherwise collected against required, either as a short "n/m" string or through a
 * localized format.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class UIBlueprintCollectedText : MonoBehaviour
{
	private PlayerItemData _item;
	public Text text;
	public bool isShortText = false;

	#region properties

	public PlayerItemData item
	{
		get { return _item; }
		set { _item = value; }
	}
	#endregion

	private void Update()
	{
		// While no item is set nothing is written, so the text keeps its last value.
		if(_item != null)
		{
			PlayerStats.PlayerItemProgress progress = _item.GetProgress();
			int requiredBlueprints = progress.GetUpgradeBlueprintsRequired();

			// Zero required blueprints is treated as the item being at its maximum.
			if(requiredBlueprints == 0)
			{
				text.text = LanguageManager.Instance.GetTextValue("BlueprintMaxReached");
			}
			else if(isShortText)
			{
				// For example, 4 collected of 10 required gives "4/10" followed by the localized
				// word for blueprints.
				text.text = progress.blueprintsCollected.ToString() + "/" + progress.GetUpgradeBlueprintsRequired().ToString() + " " + LanguageManager.Instance.GetTextValue("Blueprints");
			}
			else
			{
				text.text = string.Format(LanguageManager.Instance.GetTextValue("BlueprintsCollected"), progress.blueprintsCollected, progress.GetUpgradeBlueprintsRequired());
			}
		}
	}
}

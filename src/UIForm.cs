/*
 * Shows or hides a panel, registering it with the MenuManager stack when one exists; the
 * GameObject is toggled either way, so forms also work without a manager.
 */
using UnityEngine;

public class UIForm : MonoBehaviour
{
	public void PopForm()
	{
		MenuManager menuManager = MenuManager.instance;
		if (menuManager != null)
		{
			menuManager.PopForm(this);
		}

		gameObject.SetActive(false);
	}

	public void PushForm()
	{
		MenuManager menuManager = MenuManager.instance;
		if (menuManager != null)
		{
			menuManager.PushForm(this);
		}

		gameObject.SetActive(true);
	}
}

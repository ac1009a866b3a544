using UnityEngine;

/// <summary>
/// Form shown over an item upgrade; closing it tells the listeners (the weapon upgrade tutorial).
/// </summary>
public class UIUpgradeItemAnimationPanel : UIForm
{
	public void OnCloseButtonClick()
	{
		PopForm();
		EventManager.instance.onUpgradeItemAnimationPanelClosed.Invoke();
	}
}

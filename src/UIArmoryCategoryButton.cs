using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One of the armory's category buttons: its click opens the armory on its item type.
/// </summary>
public class UIArmoryCategoryButton : MonoBehaviour
{
	public Button button;
	public PlayerItemData.Type itemType;

	private void OnEnable()
	{
		button.onClick.AddListener(OnClick);
	}

	private void OnDisable()
	{
		button.onClick.RemoveListener(OnClick);
	}

	private void OnClick()
	{
		MenuManager.instance.Push(UIArmory.GetMenuType(itemType));
	}
}

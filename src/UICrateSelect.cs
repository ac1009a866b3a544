/*
 * Each button sets the showroom's crateType to Classic, Premium or Epic and then pushes the
 * showroom menu. The type is set before the push so UICrateShowroom sees it when its OnEnable
 * calls UpdatePanel.
 */
using UnityEngine;

public class UICrateSelect : MonoBehaviour
{
	public UICrateShowroom showroom;

	public void Start()
	{ 
	}

	public void OnClassicButtonClick()
	{
		showroom.crateType = CrateData.Type.Classic;
		MenuManager.instance.Push(MenuManager.Type.WarehouseCrateShowroom);
	}

	public void OnPremiumButtonClick()
	{
		showroom.crateType = CrateData.Type.Premium;
		MenuManager.instance.Push(MenuManager.Type.WarehouseCrateShowroom);
	}

	public void OnEpicButtonClick()
	{
		showroom.crateType = CrateData.Type.Epic;
		MenuManager.instance.Push (MenuManager.Type.WarehouseCrateShowroom);
	}
}

using UnityEngine;

/// <summary>
/// Warehouse screen: the crate select, a crate's showroom or its opening, by menu type. The three
/// typed showrooms choose the crate before the showroom opens.
/// </summary>
public class UIWarehouse : UIMenu
{
	public UICrateSelect crateSelect;
	public UICrateShowroom crateShowroom;
	public UICrateOpening crateOpening;

	/// <summary>
	/// The parts are switched before the screen itself, because the showroom and the opening read
	/// their crate type when they are enabled.
	/// </summary>
	public override void Show(MenuManager.Type type, bool comesFromPopMenu)
	{
		switch (type)
		{
			case MenuManager.Type.WarehouseCrateShowroomClassic:
				crateShowroom.crateType = CrateData.Type.Classic;
				break;
			case MenuManager.Type.WarehouseCrateShowroomPremium:
				crateShowroom.crateType = CrateData.Type.Premium;
				break;
			case MenuManager.Type.WarehouseCrateShowroomEpic:
				crateShowroom.crateType = CrateData.Type.Epic;
				break;
		}

		bool showroom = type == MenuManager.Type.WarehouseCrateShowroom ||
		                type == MenuManager.Type.WarehouseCrateShowroomClassic ||
		                type == MenuManager.Type.WarehouseCrateShowroomPremium ||
		                type == MenuManager.Type.WarehouseCrateShowroomEpic;

		crateSelect.gameObject.SetActive(type == MenuManager.Type.Warehouse);
		crateShowroom.gameObject.SetActive(showroom);
		crateOpening.gameObject.SetActive(type == MenuManager.Type.WarehouseCrateOpening);

		base.Show(type, comesFromPopMenu);
	}
}

/*
 * Builds the stage-button list for one region and shows its number, localized name and star count,
 * rebuilding everything on each enable. Stages unlock in list order, and selecting a stage pushes
 * the stage info panel for that stage.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class UIRegionStages : MonoBehaviour
{
	public UIStageInfoPanel stageInfoPanel;
	public RegionData data;

	public Transform buttonContainer;
	public UIStageButton buttonPrefab;

	public Text textRegionNumber;
	public Text textRegionName;
	public UIRegionStarsText regionStarsText;

	void OnEnable()
	{
		EventManager.instance.onStageSelected.AddListener(OnStageSelected);

		UpdateInfo();
	}

	void OnDisable()
	{
		EventManager.instance.onStageSelected.RemoveListener(OnStageSelected);
	}

	void UpdateInfo()
	{
		// Clearing first keeps repeated enables from stacking duplicate buttons.
		buttonContainer.DestroyChildren();

		textRegionNumber.text = LanguageManager.Instance.GetTextValue("Region") + " " + data.order;
		textRegionName.text = data.GetLocalizedName();

		// locked for stages not caompleted yet
		bool lockedStage = false;

		for (int i = 0; i < data.stages.Count; i++)
		{
			StageData s = data.stages[i];

			// create a button
			UIStageButton newStageBtn = Instantiate(buttonPrefab);
			newStageBtn.stage = s;
			// The flag is read before this stage is checked and never resets, so the first stage
			// with an incomplete first mission stays open and every later one locks; e.g. A done,
			// B not done, C: A and B open, C locked.
			newStageBtn.locked = lockedStage;
			newStageBtn.transform.SetParent(buttonContainer, false);

			// next ones will be locked
			if (!s.GetCampaignProgress().mission1Completed)
			{
				lockedStage = true;
			}
		}

		regionStarsText.data = data;
	}

	#region listeners
	void OnStageSelected(StageData stage)
	{
		stageInfoPanel.stage = stage;
		stageInfoPanel.PushForm();
	}
	#endregion
}

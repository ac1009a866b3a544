using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This component can be used to quickly set up a collapsible region menu, in similar fashion to what was originally desired as the map menu.
/// </summary>

public class UIRegion : MonoBehaviour
{
	public RegionData region;
	public RectTransform regionContent;
	public Text regionText;
	public Image regionIcon;
	public Transform stageButtonContainer;
	public Transform stageButtonPrefab;
	
	
	void Start()
	{
		// keyName is shown as-is, with no localization.
		regionText.text = region.keyName;
		
		for (int i = 0; i < region.stages.Count; i++)
		{
			StageData stage = region.stages[i];

			// One button is made per stage, in list order. Passing false keeps the prefab's local
			// layout under the container.
			UIStageButton butt = Instantiate(stageButtonPrefab).GetComponent<UIStageButton>();
			butt.stage = stage;

			butt.transform.SetParent(stageButtonContainer, false);
		}
	}
}

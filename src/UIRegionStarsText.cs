/*
 * Counts a region's stars, one per completed mission with three per stage, and writes them as
 * "earned/total" on Start and every enable; nothing is written while no region is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIRegionStarsText : MonoBehaviour
{
	public RegionData data;
	public Text textNumStars;

	void Start()
	{
		UpdateInfo();
	}

	void OnEnable()
	{
		UpdateInfo();
	}

	void UpdateInfo()
	{
		if(data != null)
		{
			PlayerStats stats = PlayerStats.instance;
			var stages = data.stages;

			int numStars = 0;

			for (int i = 0; i < stages.Count; i++)
			{
				StageData stage = stages[i];
				PlayerStats.StageCampaignProgress progress = stage.GetCampaignProgress();
				if(progress != null)
				{
					if (progress.mission1Completed)
						numStars++;
					if (progress.mission2Completed)
						numStars++;
					if (progress.mission3Completed)
						numStars++;
				}
			}

			// Example: 4 stages with 5 missions done shows 5/12; a stage without progress adds no
			// stars but still counts toward the total.
			textNumStars.text = numStars.ToString() + "/" + (stages.Count * 3).ToString();
		}
	}
}

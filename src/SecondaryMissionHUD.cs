using UnityEngine;

/// <summary>
/// One mission's mark on the campaign victory screen: completed now, failed, or rewarded in an
/// earlier run. Each outcome shows its own mark (whose CanvasAnimation plays when it is shown) and
/// hides the others.
/// </summary>
public class SecondaryMissionHUD : MonoBehaviour
{
	public Transform completeMark;
	public Transform failMark;
	public Transform rewardedMark;

	public void PlayCompleteAnimation()
	{
		ShowMark(completeMark);
	}

	public void PlayFailAnimation()
	{
		ShowMark(failMark);
	}

	public void PlayRewardedAnimation()
	{
		ShowMark(rewardedMark);
	}

	private void ShowMark(Transform mark)
	{
		completeMark.gameObject.SetActive(mark == completeMark);
		failMark.gameObject.SetActive(mark == failMark);
		rewardedMark.gameObject.SetActive(mark == rewardedMark);
	}
}

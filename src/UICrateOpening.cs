/*
 * Hosts the opening view for crateType. On enable it spawns that crate's opening prefab, shows the
 * hint text and hides the header; on disable it shows the header again. Crate events drive the
 * rest: the animation start hides the hint, the flash shows the pending rewards, and closing the
 * pending rewards deactivates this view and pops the menu.
 */
using UnityEngine;

public class UICrateOpening : MonoBehaviour
{
	public Transform container;
	public CrateData.Type crateType;
	public Transform textRoot;

	private void OnEnable()
	{
		// Listeners are added on enable and removed on disable, so they only react while the view
		// is active.
		EventManager.instance.onCrateAnimationStart.AddListener(OnCrateAnimationStart);
		EventManager.instance.onCrateAnimationFlash.AddListener(OnCrateAnimationFlash);
		EventManager.instance.onPendingRewardsClosed.AddListener(OnPendingRewardsClosed);

		CrateData crate = InventoryData.instance.GetCrateByType(crateType);

		// Clearing the container first leaves exactly one crate prefab in it.
		container.DestroyChildren();

		Transform crateTransform = Instantiate(crate.opening);
		// Passing false keeps the prefab's local position, rotation and scale under the container
		// instead of its world placement.
		crateTransform.SetParent (container, false);

		textRoot.gameObject.SetActive(true);

		UIHeader.instance.Hide(0);
	}

	private void OnDisable()
	{
		EventManager.instance.onCrateAnimationStart.RemoveListener(OnCrateAnimationStart);
		EventManager.instance.onCrateAnimationFlash.RemoveListener(OnCrateAnimationFlash);
		EventManager.instance.onPendingRewardsClosed.RemoveListener(OnPendingRewardsClosed);

		UIHeader.instance.Show(0);
	}

	private void OnCrateAnimationStart()
	{
		DeltaDNAManager.SendFTUE("Tutorial_Crate_Clasic_Reward_Start");

		textRoot.gameObject.SetActive(false);
	}

	private void OnCrateAnimationFlash()
	{
		UIPendingRewards.instance.gameObject.SetActive(true);
	}

	private void OnPendingRewardsClosed()
	{
		// Deactivating first runs OnDisable, which removes the listeners and restores the header
		// before the menu pops.
		gameObject.SetActive(false);

		MenuManager.instance.Pop();
	}
}

/*
 * Sync indicator that shows a spinner on each enable, then swaps it for the ok or error mark when
 * the matching Show method is called; the object itself stays active.
 */
using UnityEngine;

public class UISaveGameSync : MonoBehaviour
{
	public Transform ok;
	public Transform error;
	public Transform spinner;

	void OnEnable()
	{
		// reset children
		ok.gameObject.SetActive(false);
		error.gameObject.SetActive(false);
		spinner.gameObject.SetActive(true);
	}

	public void ShowOkAndHide()
	{
		ok.gameObject.SetActive(true);
		spinner.gameObject.SetActive(false);
	}
	public void ShowErrorAndHide()
	{
		error.gameObject.SetActive(true);
		spinner.gameObject.SetActive(false);
	}
}

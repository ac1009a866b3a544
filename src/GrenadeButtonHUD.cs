using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The HUD's grenade button: its click raises onGrenadeButtonClick. tutorial is the hint that the
/// grenade tutorial step shows over it.
/// </summary>
public class GrenadeButtonHUD : MonoBehaviour
{
	public Button button;
	public Transform tutorial;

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
		// Only raises the event. The listeners throw the grenade.
		EventManager.instance.onGrenadeButtonClick.Invoke();
	}
}

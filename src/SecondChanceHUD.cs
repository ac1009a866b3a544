using UnityEngine;

/// <summary>
/// The second chance, shown while the game waits in its SecondChance state: continue raises
/// onSecondChanceAccepted (the runner is reborn), refuse raises onSecondChanceRefused (the runner
/// dies).
/// </summary>
public class SecondChanceHUD : MonoBehaviour
{
	public Transform panel;

	private void Update()
	{
		panel.gameObject.SetActive(GameManager.instance.GetCurrentState() == GameManager.State.SecondChance);
	}

	public void OnContinueButtonClicked()
	{
		EventManager.instance.onSecondChanceAccepted.Invoke();
	}

	public void OnRefuseButtonClicked()
	{
		EventManager.instance.onSecondChanceRefused.Invoke();
	}
}

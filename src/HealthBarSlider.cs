using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A health bar on the HUD shown by a slider, with a caption.
/// </summary>
public class HealthBarSlider : HealthBar
{
	public Slider slider;
	public Text text;

	public void SetText(string value)
	{
		text.text = value;
	}

	public override void UpdateBars()
	{
		base.UpdateBars();
		if (slider != null)
		{
			slider.value = GetHealthPercentage();
		}
	}
}

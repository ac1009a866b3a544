using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The Menu scene's forms and overlays beyond the screens: the forms' close buttons, the settings
/// with the developer screen, the review form, Home's exit prompt and the tutorials.
/// </summary>
public static partial class MenuScene
{
	/// <summary>The close button of each form that has no other way back; the back key taps it while the form shows.</summary>
	static void CloseButtons(Transform forms)
	{
		foreach (string name in new[] { "EnergyPanel", "BlackMarketItem", "ItemUpgrade", "Crafting", "StageInfo", "SpecialEventInfo" })
		{
			UIForm form = forms.Find(name).GetComponent<UIForm>();
			BackKeyButton(form.transform, "Close").onClick.AddPersistentListener(form.PopForm);
		}
		UIPackShopInfo pack = forms.Find("PackShopInfo").GetComponent<UIPackShopInfo>();
		BackKeyButton(pack.transform, "Close").onClick.AddPersistentListener(pack.OnCloseButtonClicked);
	}

	/// <summary>Home's question whether to leave the game: Cancel (or the back key) closes it, Exit quits.</summary>
	static Transform ExitPrompt(UIHome home)
	{
		Transform prompt = Hidden(home.transform, "AndroidExitGamePrompt");
		BackKeyButton(prompt, "Cancel").onClick.AddPersistentListener(() => prompt.gameObject.SetActive(false));
		Add<Button>(prompt, "Exit").onClick.AddPersistentListener(home.OnAndroidExitGameConfirmButtonClicked);
		return prompt;
	}
}

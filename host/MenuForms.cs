using UnityEngine;
using UnityEngine.Events;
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
		foreach (string name in new[] { "EnergyPanel", "BlackMarketItem", "ItemUpgrade", "Crafting" })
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

	/// <summary>
	/// The settings form Home's settings button opens: version and user id, restore purchases, cloud
	/// sync, contact, the preference toggles and the developer screen's button.
	/// </summary>
	static void Settings(Transform forms, UIHome home)
	{
		UISettings settings = Hidden<UISettings>(forms, "Settings");
		Transform t = settings.transform;
		Add<Button>(home.transform, "ButtonSettings").onClick.AddPersistentListener(settings.PushForm);
		BackKeyButton(t, "Close").onClick.AddPersistentListener(settings.PopForm);
		settings.textVersion = Label(t, "Version");
		settings.textUserId = Label(t, "UserId");
		Add<Button>(t, "CopyUserId").onClick.AddPersistentListener(settings.OnCopyUserIdToClipboardButtonClicked);
		Add<Button>(t, "RestorePurchases").onClick.AddPersistentListener(settings.OnRestorePurchasesButtonClicked);
		Add<Button>(t, "SyncCloud").onClick.AddPersistentListener(settings.OnSyncCloudDataButtonClicked);
		Add<Button>(t, "ContactUs").onClick.AddPersistentListener(settings.OnContactUsButtonClicked);
		Add<UIPlayerPrefToggleLocalNotification>(t, "Notifications").pref = PlayerPrefsHelper.PrefType.Notifications;
		Add<UIPlayerPrefToggle>(t, "Vibration").pref = PlayerPrefsHelper.PrefType.Vibration;
		settings.buttonDeveloper = Add<Button>(t, "Developer");
		settings.buttonDeveloper.onClick.AddPersistentListener(settings.OnDeveloperButtonClicked);
		settings.panelDeveloper = Developer(t);
	}

	/// <summary>
	/// The developer screen (development builds): fields with their set buttons, the screen's actions
	/// and its console, each closed by its close button. The tests of cloud sign-in and notifications
	/// open scenes this build does not hold, so they have no button.
	/// </summary>
	static Transform Developer(Transform settings)
	{
		UIDeveloper developer = Hidden<UIDeveloper>(settings, "DeveloperPanel");
		Transform t = developer.transform;
		developer.inputFieldMoney = Add<InputField>(t, "Money");
		developer.inputFieldGold = Add<InputField>(t, "Gold");
		developer.inputFieldScraps = Add<InputField>(t, "Scraps");
		developer.inputFieldEnergy = Add<InputField>(t, "Energy");
		developer.inputFieldLevel = Add<InputField>(t, "Level");
		UnityAction[] actions = { developer.OnSetMoneyButtonClicked, developer.OnSetGoldButtonClicked, developer.OnSetScrapsButtonClicked,
			developer.OnSetEnergyButtonClicked, developer.OnSetLevelButtonClicked, developer.OnClearDataButtonClicked,
			developer.OnLevelUpButtonClicked, developer.OnFillExpButtonClicked, developer.OnCompleteCurrentRegionButtonClicked,
			developer.OnCompleteCurrentRegionButLastStageButtonClicked, developer.OnCompleteCurrentStageButtonClicked,
			developer.OnAskNotificationPermissionsButtonClicked, developer.OnUnlockAllItemsButtonClicked, developer.OnTestMisteryPrizeButtonClicked,
			developer.OnShowRateDialogButtonClicked, developer.OnOpenConsoleButtonClicked, developer.OnResetIAPsOfferTimeButtonClicked,
			developer.OnReloadMenuButtonClicked, developer.OnShowStaticInterstitialButtonClicked, developer.OnShowVideoInterstitialButtonClicked };
		foreach (UnityAction action in actions)
		{
			// Named after its method: "OnSetGoldButtonClicked" is the button "SetGold".
			Add<Button>(t, action.Method.Name.Substring(2).Replace("ButtonClicked", "")).onClick.AddPersistentListener(action);
		}
		BackKeyButton(t, "Close").onClick.AddPersistentListener(() => t.gameObject.SetActive(false));

		UIDeveloperConsole console = Hidden<UIDeveloperConsole>(settings, "Console");
		console.textConsole = Label(console.transform, "Text");
		Add<Button>(console.transform, "Clear").onClick.AddPersistentListener(console.OnClearButtonClicked);
		Add<Button>(console.transform, "CheckStages").onClick.AddPersistentListener(console.OnCheckStagesButtonClicked);
		BackKeyButton(console.transform, "Close").onClick.AddPersistentListener(() => console.gameObject.SetActive(false));
		developer.console = console.transform;
		return t;
	}
}

/*
 * On pickup, adds five seconds to the mission's remaining time, shows a localized label over the
 * item, and plays the clip on the GUI source instead of the game source.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemTime : Item {

    public AudioClip audioClipPicked;
    public Text labelPrefab;

    protected override void OnPlayerPickItem() {
        GameManager.instance.AddMissionRemainingTime(5f);
        
        var label = Instantiate<Text>(labelPrefab);
        label.text = SmartLocalization.LanguageManager.Instance.GetTextValue("PowerUpTime");
        label.transform.SetParent(CanvasHUD.GetHUD().inGameHUDContainer, false);
        UITools.WorldToScreenSpace((RectTransform)label.transform, transform.position);

        AudioManager.instance.guiSource.PlayOneShot(audioClipPicked);
    }
}

/*
 * On pickup, gives the player's body this weapon power-up, then announces the weapon's localized
 * name twice: as a floating label over the item and as a HUD message with its card sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemWeapon : Item {

    public WeaponPowerUpData weaponData;
    public AudioClip audioClipPicked;
    public Text labelPrefab;
    
    protected override void OnPlayerPickItem() {
        var body = Mambo.GetPlayer().body;
        body.ChangePowerUpWeapon(weaponData);

        var label = Instantiate<Text>(labelPrefab);
        label.text = weaponData.GetLocalizedName();
        label.transform.SetParent(CanvasHUD.GetHUD().inGameHUDContainer, false);
        UITools.WorldToScreenSpace((RectTransform)label.transform, transform.position);

        CanvasHUD.GetHUD().messageEntry.Show(weaponData.GetLocalizedName(), weaponData.cardSprite);
        // Unlike the money and ammo items, this plays on the GUI source.
        AudioManager.instance.guiSource.PlayOneShot(audioClipPicked);
    }
}

/*
 * Fills the player's magazine, adds the infinite-ammo power-up, shows a localized label at the
 * item's screen position, then plays the pickup clip on the game audio source.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemInfiniteAmmo : Item {

    public Text labelPrefab;
    public AudioClip audioClipPicked;

    protected override void OnPlayerPickItem() {
        var player = Mambo.GetPlayer();
        // The Magazine setter clamps to maxBullets, so this fills the magazine to its ceiling.
        player.body.magazine.numBullets = player.body.magazine.maxBullets;
        player.body.AddPowerUp(MamboBody.MamboBodyPowerUpType.InfiniteAmmo);

        var label = Instantiate<Text>(labelPrefab);
        label.text = SmartLocalization.LanguageManager.Instance.GetTextValue("PowerUpInfiniteAmmo");
        // Passing false keeps the prefab's local RectTransform values; WorldToScreenSpace then
        // places the label over the item.
        label.transform.SetParent(CanvasHUD.GetHUD().inGameHUDContainer, false);
        UITools.WorldToScreenSpace((RectTransform)label.transform, transform.position);

        AudioManager.instance.gameSource.PlayOneShot(audioClipPicked);
    }
}

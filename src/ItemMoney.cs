/*
 * On pickup, adds quantity to the game manager's money, plays a clip, and spawns a reward label
 * showing the amount over the item's position on the HUD.
 */
using UnityEngine;

public class ItemMoney : Item {

    [Header("Money")]
    public int quantity = 1;
    public AudioClip audioClipPicked;
    public RewardLabelInGame moneyLabelPrefab;

    protected override void OnPlayerPickItem() {
        GameManager.instance.money += quantity;

        AudioManager.instance.gameSource.PlayOneShot(audioClipPicked);

        var label = Instantiate<RewardLabelInGame>(moneyLabelPrefab);
        // The label shows the same quantity that was just added.
        label.value = quantity;
        label.transform.SetParent(CanvasHUD.GetHUD().inGameHUDContainer, false);
        UITools.WorldToScreenSpace((RectTransform)label.transform, transform.position);
    }
}

/*
 * On pickup, only plays this item's clip on the game audio source.
 */
using UnityEngine;

public class ItemMegaBomb : Item {

    [Header("Mega bomb")]
    public AudioClip audioClipPicked;

    protected override void OnPlayerPickItem() {
        AudioManager.instance.gameSource.PlayOneShot(audioClipPicked);
    }
}

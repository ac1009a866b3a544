/*
 * Plays a UI sound when the object is clicked, using the AudioManager clip chosen by soundType
 * through guiSource as a one-shot. When a Button on the same object is not interactable, clicks
 * stay silent. PlaySound can also be called directly, which skips that check.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

public class UISoundClick : MonoBehaviour, IPointerClickHandler
{
    private Button _button;

    public Type soundType = Type.ButtonNext;

    public enum Type
    {
        ButtonNext = 10,
        ButtonBack = 20,
        ButtonScroll = 30,
        ButtonBuy = 40,
        ButtonOk = 50,
        ButtonOpen = 60,
        ButtonClose = 70,
    }

    //  GAMEOBJECT

    void Start()
    {
        // Cached once. Without a Button on this object it stays null, and every click plays the
        // sound.
        _button = GetComponent<Button>();
    }

    //  CALLBACKS

    public void OnPointerClick(PointerEventData eventData)
    {
        //  Check if button is interactable to play sound.
        if (_button != null && !_button.IsInteractable())
        {
            return;
        }

        PlaySound();
    }

    //  PUBLIC METHODS

    public void PlaySound()
    {
        //  Play sound according to type
        AudioManager am = AudioManager.instance;
        AudioClip soundClip = null;
        switch (soundType)
        {
            case Type.ButtonNext:
                soundClip = am.audioClipUIButtonNext;
                break;
            case Type.ButtonBack:
                soundClip = am.audioClipUIButtonBack;
                break;
            case Type.ButtonScroll:
                soundClip = am.audioClipUIButtonScroll;
                break;
            case Type.ButtonBuy:
                soundClip = am.audioClipUIButtonBuy;
                break;
            case Type.ButtonOk:
                soundClip = am.audioClipUIButtonOk;
                break;
            case Type.ButtonOpen:
                soundClip = am.audioClipUIButtonOpen;
                break;
            case Type.ButtonClose:
                soundClip = am.audioClipUIButtonClose;
                break;
        }

        // A type whose clip is unassigned in AudioManager plays nothing.
        if (soundClip != null)
        {
            am.guiSource.PlayOneShot(soundClip);
        }
    }
}

/*
 * A crate visual: clicking it disables its button, fires the open trigger, and raises
 * onCrateAnimationStart. The other public methods play sounds or relay the flash and finish
 * moments as EventManager events, and OnFinish also hides the crate.
 */
using UnityEngine;
using UnityEngine.UI;

public class UICrate : MonoBehaviour
{
	public Animator animator;
	public Button button;
	public AudioClip audioClipShake;
	public AudioClip audioClipOpen;

	public void PlayAudioClipShake()
	{
		AudioManager.instance.guiSource.PlayOneShot(audioClipShake);
	}

	public void PlayAudioClipOpen()
	{
		AudioManager.instance.guiSource.PlayOneShot(audioClipOpen);
	}

	public void OnClick()
	{
		// Disabling the button keeps a second click from firing the trigger again.
		button.enabled = false;

		animator.SetTrigger("open");

		EventManager.instance.onCrateAnimationStart.Invoke();
	}

	public void OnFlash()
	{
		EventManager.instance.onCrateAnimationFlash.Invoke();
	}

	public void OnFinish()
	{
		EventManager.instance.onCrateAnimationFinish.Invoke();

		gameObject.SetActive(false);
	}
}

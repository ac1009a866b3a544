/*
 * Types a conversation message into a Text at 30 characters per second with a ticking sound, and
 * shows the portrait that matches the speaker. Setting conversationMessage loads the localized
 * text and clears the box. PlayAnimation starts the typing, and FinishAnimation shows the whole
 * text at once. Completion is judged by comparing the shown text with the whole text, so
 * FinishAnimation also makes a running typing loop stop on its next frame.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UIConversationMessage : MonoBehaviour
{
	private ConversationData.ConversationMessage _conversationMessage;

	public Text textMessage;
	public Transform	previewMambo;
	public Transform	previewRose;
	public Transform	previewColonel;
	
	public AudioClip audioClipText;
	public AudioClip audioClipTextEnd;

	private string _wholeText = string.Empty;
	private float _charsPerSecond = 30;

	public ConversationData.ConversationMessage conversationMessage
	{
		get { return _conversationMessage; }
		set 
		{
			_conversationMessage = value;
			UpdateData();
		}
	}

	private void Awake()
	{
		textMessage.text = string.Empty;
	}

	private IEnumerator TextCoroutine()
	{
		textMessage.text = string.Empty;

		float _elapsed = 0;
		// Starting at 999 makes the first frame play a tick at once; after that, a tick plays
		// whenever more than 0.08 seconds have passed.
		float _elapsedSound = 999;
		while (!IsAnimationFinished())
		{
			// At 0.5 seconds elapsed, floor(30 × 0.5) = 15 characters are shown. The clamp keeps
			// Substring within the text's length.
			int numChars = Mathf.Clamp(Mathf.FloorToInt(_charsPerSecond * _elapsed), 0, _wholeText.Length);
			textMessage.text = _wholeText.Substring(0, numChars);

			_elapsed += Time.deltaTime;
			_elapsedSound += Time.deltaTime;

			if (_elapsedSound > 0.08f)
			{
				AudioManager.instance.guiSource.PlayOneShot(audioClipText);
				
				_elapsedSound = 0;
			}

			yield return null;
		}

		// The end clip also plays after FinishAnimation, because the loop exits once the texts
		// match. If the text is empty, the loop never runs and only this clip plays.
		AudioManager.instance.guiSource.PlayOneShot(audioClipTextEnd);

	}

	private void UpdateData()
	{
		if (_conversationMessage != null)
		{
			previewMambo.gameObject.SetActive(_conversationMessage.character == ConversationData.CharacterType.Mambo);
			previewRose.gameObject.SetActive(_conversationMessage.character == ConversationData.CharacterType.Rose);
			previewColonel.gameObject.SetActive(_conversationMessage.character == ConversationData.CharacterType.Colonel);

			textMessage.text = string.Empty;

			_wholeText = _conversationMessage.GetLocalizedString();
		}
	}

	public void PlayAnimation()
	{
		StartCoroutine(TextCoroutine());
	}

	public bool IsAnimationFinished()
	{
		// An exact string match decides completion, for both the typing loop and the skip button.
		return textMessage.text.Equals(_wholeText);
	}

	public void FinishAnimation()
	{
		textMessage.text = _wholeText;
	}
}

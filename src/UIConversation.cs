/*
 * Plays a ConversationData script one message at a time using two bubbles: Mambo speaks on the
 * left and every other character on the right. _index starts at -1, so the first coroutine run
 * shows message 0 after a 2-second pause. Each skip click either completes the typing of the
 * current message or logs its FTUE key and moves on. After the last message, the conversation
 * raises onConversationFinished and deactivates itself.
 */
using System.Collections;
using UnityEngine;

public class UIConversation : MonoBehaviour
{
	public UIConversationMessage messageLeft;
	public UIConversationMessage messageRight;
	public ConversationData data;
	
	private UIConversationMessage _currentMessage;
	private int _index = -1;

	private void Start()
	{
		messageLeft.gameObject.SetActive(false);
		messageRight.gameObject.SetActive(false);

		StartCoroutine(NextMessageCoroutine());
	}

	public void OnSkipButtonClicked()
	{
		if (!_currentMessage.IsAnimationFinished())
		{
			_currentMessage.FinishAnimation();
		}
		else
		{
			// Log progress
			if (_currentMessage != null) 
			{
				string ftueKey = _currentMessage.conversationMessage.keyFTUE;
				// Null or empty keys are not reported.
				if(ftueKey != null && ftueKey.Length > 0) {
					DeltaDNAManager.SendFTUE(ftueKey);
				}
			}

			StartCoroutine(NextMessageCoroutine());
		}
	}

	private IEnumerator NextMessageCoroutine()
	{
		// The index advances before the bounds check, so one increment past the last message leads
		// to the finish branch.
		_index++;
		if (_index < data.messages.Count)
		{
			ConversationData.ConversationMessage messageData = data.messages[_index];
			if (messageData.character == ConversationData.CharacterType.Mambo)
			{
				messageRight.gameObject.SetActive(false);
				messageLeft.gameObject.SetActive(true);
				_currentMessage = messageLeft;
			}
			else // Rose or Colonel
			{
				messageRight.gameObject.SetActive(true);
				messageLeft.gameObject.SetActive(false);
				_currentMessage = messageRight;
			}
			// Assigning the message loads its text and portrait into the chosen bubble before it
			// animates.
			_currentMessage.conversationMessage = messageData;

			if (_index == 0)
			{
				// Only the first message waits, which gives the screen time before the typing
				// starts.
				yield return new WaitForSeconds(2f);
			}

			_currentMessage.PlayAnimation();
		}
		else
		{
			EventManager.instance.onConversationFinished.Invoke();
			gameObject.SetActive(false);
		}

		yield return null;
	}
}

/*
 * Queues messages with optional icons and shows them one at a time in a container. Show appends to
 * the queue and starts the coroutine only if none is running. Each frame, while the container is
 * inactive, the coroutine fills the label and icon from the oldest entry, removes it and activates
 * the container. A following message appears only after the container has been deactivated
 * elsewhere.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MessageEntryHUD : MonoBehaviour {
	private class MessageEntry {
		public string message;
		public Sprite icon;

		public MessageEntry() {}
		public MessageEntry(string message, Sprite icon) {
			this.message = message;
			this.icon = icon;
		}
	}

	public Text labelDescription;
	public Image icon;
	public Transform container;
	public Sprite outOfEnergySprite;

	private bool _coroutinePlaying = false;

	private List<MessageEntry> _pendingMessages = new List<MessageEntry> ();

	public void Show(string message, Sprite icon) {
		_pendingMessages.Add(new MessageEntry(message, icon));

		if (!_coroutinePlaying) {
			StartCoroutine (ShowCoroutine ());
		}
	}

	private IEnumerator ShowCoroutine () {
		_coroutinePlaying = true;

		while (_pendingMessages.Count > 0) {
			if (!container.gameObject.activeSelf) {
				MessageEntry entry = _pendingMessages [0];

				labelDescription.text = entry.message;
				// The icon object is hidden when the entry has no sprite.
				icon.gameObject.SetActive (entry.icon != null);
				icon.sprite = entry.icon;

				_pendingMessages.RemoveAt (0);

				container.gameObject.SetActive (true);
			}

			yield return null;
		}

		_coroutinePlaying = false;
	}
}

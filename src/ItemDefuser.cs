/*
 * Spinning pickup that adds one defuser to the game manager and plays its pick sound.
 */
using UnityEngine;

public class ItemDefuser : Item {

	public AudioClip audioClipPicked;

	protected override void Start () {
		base.Start ();
		rigidBody.angularVelocity = 200f;
	}

	override protected void OnPlayerPickItem () {
		GameManager.instance.defusers ++;
		AudioManager.instance.gameSource.PlayOneShot (audioClipPicked);
	}
}

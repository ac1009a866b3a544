using System.Collections;
using UnityEngine;

/// <summary>
/// Plays its clip on the game source again and again while enabled: every interval seconds, or
/// back to back when interval is 0.
/// </summary>
public class AudioClipRepeat : MonoBehaviour
{
	public AudioClip audioClip;
	public float interval;

	private void OnEnable()
	{
		StartCoroutine(Repeat());
	}

	private void OnDisable()
	{
		StopAllCoroutines();
	}

	private IEnumerator Repeat()
	{
		if (audioClip == null)
		{
			yield break;
		}

		while (true)
		{
			AudioManager.instance.gameSource.PlayOneShot(audioClip);
			float wait = (interval > 0f) ? interval : audioClip.length;
			// A clip of no length waits a frame, so the loop never spins within one frame.
			if (wait > 0f)
			{
				yield return new WaitForSeconds(wait);
			}
			else
			{
				yield return null;
			}
		}
	}
}

/*
 * Raises the tutorial player trigger event on any 2D trigger entry.
 */
using UnityEngine;
public class TutorialPlayerTrigger : MonoBehaviour
{
	private void OnTriggerEnter2D(Collider2D other)
	{
		EventManager.instance.onTutorialPlayerTriggerEnter.Invoke();
	}
}

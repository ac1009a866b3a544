/*
 * Any 2D trigger contact, with no layer check, picks up the buoy: it spawns every pick-up effect
 * at this position, plays the pick sound, raises the buoy-pick event and destroys the root object.
 */
using UnityEngine;

public class BuoyCollider : MonoBehaviour
{
    public Transform rootObject;

    public Transform[] sfxOnPick;
    public AudioClip audioClipOnPick;

    private void OnTriggerEnter2D(Collider2D collider)
    {
        for (int i = 0; i < sfxOnPick.Length; ++i)
        {
            Transform sfxPrefab = Instantiate(sfxOnPick[i]);
            sfxPrefab.position = transform.position;
        }

        AudioManager.instance.gameSource.PlayOneShot(audioClipOnPick);

        EventManager.instance.onBuoyPick.Invoke();

        Destroy(rootObject.gameObject);
    }
}

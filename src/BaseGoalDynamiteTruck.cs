/*
 * Keeps a base goal's victory trigger off from Start until this truck is touched. The first 2D
 * trigger contact silences the alarm and hides the lights. If the main mission is complete, it
 * plays the disarm sound and turns the victory trigger back on after a short delay. Otherwise it
 * spawns a whole-screen enemy explosion at the player, shows the truck's explosions and
 * deactivates the truck.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BaseGoalDynamiteTruck : MonoBehaviour
{
    public BaseGoal baseGoal;

    public Transform lights;
    public Transform explosions;
    public AudioClipRepeat alarmRepeat;
    public AudioClip audioClipAlarmDisabled;

    /// <summary>
    /// Latches after the first contact, because OnTriggerStay2D calls DidCollide on every physics
    /// step while anything overlaps.
    /// </summary>
    private bool _triggered;

    private void DidCollide()
    {
        if (_triggered == false)
        {
            _triggered = true;

            alarmRepeat.enabled = false;
            lights.gameObject.SetActive(false);

            if (GameManager.instance.mainMission.isComplete == true)
            {                
                AudioManager.instance.gameSource.PlayOneShot(audioClipAlarmDisabled);
                StartCoroutine(EnableBaseTrigger());
            }
            else
            {
                Gun explosion = Instantiate(GunManager.instance.gunExplosionWholeScreen).GetComponent<Gun>();
                explosion.transform.position = Mambo.GetPlayer().transform.position;
                explosion.enemyGun = true;
                explosion.firePower = 99999;

                explosions.gameObject.SetActive(true);

                gameObject.SetActive(false);
            }
        }
    }

    private IEnumerator EnableBaseTrigger()
    {
        yield return new WaitForSeconds(0.2f);
        baseGoal.victoryTrigger.enabled = true;
    }

    private void Start()
    {
        baseGoal.victoryTrigger.enabled = false;
    }

    private void OnTriggerStay2D(Collider2D other)
    {
        DidCollide();
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        DidCollide();
    }
}

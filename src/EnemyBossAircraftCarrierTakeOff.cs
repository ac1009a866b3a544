/*
 * Plays one plane take-off each time the object is enabled. It resets the plane to a fixed local
 * start, then runs three tweens together: a 16-unit slide left over 3 s after 1 s, a 3-unit climb
 * over 2.3 s after 2 s, and a tilt to -10 degrees over 2.5 s after 2 s. A coroutine plays the door
 * and engine sounds and lights the flame at 1.5 s. After 5 s, End spawns a carrier Harrier enemy
 * and deactivates this object, so the next enable replays the sequence.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class EnemyBossAircraftCarrierTakeOff : MonoBehaviour
{
    public AudioClip audioClipTakeOff;
    public AudioClip audioClipDoorOpen;
    public AudioClip audioClipDoorClose;

    public Transform flame;
    public Animator doorAnimator;

    private void OnEnable()
    {
        flame.gameObject.SetActive(false);

        transform.localPosition = new Vector3(2.28f, -0.141f, 0);
        transform.localRotation = Quaternion.identity;

        DOTween.Sequence()
            .AppendInterval(1)
            .Append(transform.DOLocalMove(transform.localPosition + new Vector3(-16, 0, 0), 3f)
                .SetEase(Ease.InQuad))
            .AppendInterval(1)
            .OnComplete(End);

        DOTween.Sequence()
            .AppendInterval(2)
            .Append(transform.DOLocalMoveY(transform.localPosition.y + 3f, 2.3f)
                .SetEase(Ease.InQuad));

        DOTween.Sequence()
            .AppendInterval(2f)
            .Append(transform.DOLocalRotate(new Vector3(0f, 0f, -10f), 2.5f));

        // The inner call is this class's own StartCoroutine method; MonoBehaviour.StartCoroutine
        // then runs the IEnumerator it returns.
        StartCoroutine(StartCoroutine());
    }

    IEnumerator StartCoroutine()
    {
        AudioManager.instance.gameSource.PlayOneShot(audioClipDoorOpen);
        doorAnimator.SetTrigger("Open");

        yield return new WaitForSeconds(0.5f);

        AudioManager.instance.gameSource.PlayOneShot(audioClipTakeOff);
        yield return new WaitForSeconds(1f);

        AudioManager.instance.gameSource.PlayOneShot(audioClipDoorClose);
        doorAnimator.SetTrigger("Close");
        flame.gameObject.SetActive(true);
    }

    void End()
    {
        EnemyManager.instance.InstantiateEnemy(Enemy.Type.BossAircraftCarrierPlaneHarrier, null);
        gameObject.SetActive(false);
    }
}

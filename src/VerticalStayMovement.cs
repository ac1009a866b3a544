/*
 * Places an object at one of five horizontal slots based on the camera, moves it vertically to a
 * target, holds it for a time scaled by difficulty, moves it back and can destroy it. Start picks
 * the slot and computes both heights from upDirection. It then runs one DOTween sequence that
 * plays the exit sound before the return leg and calls FinishedCallback at the end.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

using DG.Tweening;

public class VerticalStayMovement : MonoBehaviour
{
    [ConditionalHideAttribute("horizontalQuarterType", (int)HorizontalQuarterType.Manual, true)]
    public HorizontalQuarter horizontalQuarter;

    [ConditionalHideAttribute("horizontalQuarterType", (int)HorizontalQuarterType.RandomWithSameEnemyType, true)]
    public Enemy.Type enemyType;

    public float marginY;

    [ConditionalHideAttribute("upDirection", true, false)]
    public float waterOffset;

    [ConditionalHideAttribute("upDirection", true, true)]
    public float movementY;

    public float speed;

    [RangeFloatAttribute]
    public RangeFloat stayTime;

    public AudioClip audioClipOnEnter;

    public AudioClip audioClipOnExit;

    private float _fromY;

    private float _toY;

    public HorizontalQuarterType horizontalQuarterType = HorizontalQuarterType.Manual;

    public bool upDirection = true;

    public bool destroyOnFinish = true;

    void Start()
    {
        // Moving up starts marginY below zero and rises to the water height plus waterOffset.
        // Moving down starts at marginY and drops by movementY, so marginY 6 and movementY 2 go
        // from 6 to 4.
        if (upDirection)
        {
            _fromY = -marginY;
            _toY = Water2D.GetWater2D().waterHeight + waterOffset;
        }
        else
        {
            _fromY = marginY;
            _toY = (marginY - movementY);
        }

        HorizontalQuarter[] quarters = new HorizontalQuarter[]
        {
            HorizontalQuarter.FirstQuarter,
            HorizontalQuarter.SecondQuarter,
            HorizontalQuarter.ThirdQuarter,
            HorizontalQuarter.FourthQuarter,
            HorizontalQuarter.Center
        };

        if (horizontalQuarterType == HorizontalQuarterType.Random)
        {
            horizontalQuarter = quarters[Random.Range(0, quarters.Length)];
        }
        else if (horizontalQuarterType == HorizontalQuarterType.RandomWithSameEnemyType)
        {
            // Slots already held by scene enemies of the same type are removed, so such enemies
            // tend to get different slots; List.Remove drops one occurrence and ignores slots that
            // are not present.
            List<HorizontalQuarter> quartersAvailable = quarters.ToList();

            foreach(GameObject go in EnemyManager.instance.GetEnemiesInScene())
            {
                Enemy enemy = go.GetComponentInChildren<Enemy>();
                if (enemy != null && enemy.data.type == enemyType)
                {
                    VerticalStayMovement verticalStayMovement = enemy.GetComponentInChildren<VerticalStayMovement>();
                    if (verticalStayMovement != null)
                    {
                        quartersAvailable.Remove(verticalStayMovement.horizontalQuarter);
                    }
                }
            }

            if (quartersAvailable.Count > 0)
            {
                horizontalQuarter = quartersAvailable[Random.Range(0, quartersAvailable.Count)];
            }
            else
            {
                // When all five slots are taken, a random slot is reused.
                horizontalQuarter = quarters[Random.Range(0, quarters.Length)];
            }
        }

        float posX;
        switch (horizontalQuarter)
        {
            case HorizontalQuarter.FirstQuarter:
                // The slots are 0.2, 0.6, 1.4 and 1.8 times the camera's orthographic width value,
                // with Center at 1.0, so they lie symmetrically about Center.
                posX = (CameraExtension.GetOrtographicSizeWidth(Camera.main) * 0.2f);
                break;
            case HorizontalQuarter.SecondQuarter:
                posX = (CameraExtension.GetOrtographicSizeWidth(Camera.main) * 0.6f);
                break;
            case HorizontalQuarter.ThirdQuarter:
                posX = (CameraExtension.GetOrtographicSizeWidth(Camera.main) * 1.4f);
                break;
            case HorizontalQuarter.FourthQuarter:
                posX = (CameraExtension.GetOrtographicSizeWidth(Camera.main) * 1.8f);
                break;
            case HorizontalQuarter.Center:
                posX = CameraExtension.GetOrtographicSizeWidth(Camera.main);
                break;
            default:
                posX = 0f;
                break;
        }

        transform.position = new Vector3(posX, _fromY, 0f);

        // Both legs take the same time, distance over speed, so 8 units at speed 4 take 2 seconds
        // each way; the out leg eases out and the return leg eases in.
        float totalMovement = Mathf.Abs(_fromY - _toY);
        float seconds = totalMovement / speed;

        DOTween.Sequence().
            Append(transform.DOMoveY(_toY, seconds).SetEase(Ease.OutCubic)).
            AppendInterval(stayTime.LerpByGameDifficulty()).
            AppendCallback(PlayAudioClipOnExit).
            Append(transform.DOMoveY(_fromY, seconds).SetEase(Ease.InCubic)).
            OnComplete(FinishedCallback);

        // The enter sound plays as the sequence starts, not when the object arrives.
        if (audioClipOnEnter)
        {
            AudioManager.instance.gameSource.PlayOneShot(audioClipOnEnter);
        }
    }

    void PlayAudioClipOnExit()
    {
        if (audioClipOnExit)
        {
            AudioManager.instance.gameSource.PlayOneShot(audioClipOnExit);
        }
    }

    void FinishedCallback()
    {
        if (destroyOnFinish)
        {
            Destroy(gameObject);
        }
    }
}

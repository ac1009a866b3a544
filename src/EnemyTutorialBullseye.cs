using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class EnemyTutorialBullseye : Enemy
{
    [Header("Tutorial bullseye")]
    public SpriteRenderer crosshairSR;
    public AudioClip audioClipCrosshair;

    private float _fireRange;
    private float _crosshairAlpha;

    /// <summary>
    /// This count is shared by all bullseyes and is read when an event is sent, not stored per
    /// target. Only counts 1 to 3 send events.
    /// </summary>
    private static int _tutorialCount = 0;
    private bool _deltaDNASent;

    protected override void Start()
    {
        base.Start();

        _tutorialCount++;

        var mambo = Mambo.GetPlayer();
        // Example: a fire range value of 40 gives 4 world units.
        _fireRange = mambo.body.equippedStats.fireRange.value * 0.1f;
        _crosshairAlpha = crosshairSR.color.a;

        //set position
        crosshairSR.transform.localPosition = targetOffset;

        //set scale
        crosshairSR.transform.localScale = Vector3.one;
        var currentScaleX = crosshairSR.transform.lossyScale.x;
        var sizeX = crosshairSR.sprite.bounds.extents.x;
        // Extents is half the sprite's width, so this sets the crosshair radius to the fire range.
        // Dividing by lossyScale cancels the parents' scale. Example: range 4, extents 0.5, lossy
        // 1 gives 8, then 8.4 with the margin.
        var targetScaleX = _fireRange / sizeX;
        var finalScaleX = 1.05f * (targetScaleX / currentScaleX); //1.05 is a margin for tolerance
        // The crosshair starts at twice its final size and shrinks to it over 0.3 s.
        crosshairSR.transform.localScale = Vector3.one * finalScaleX * 2.0f;
        crosshairSR.transform.DOScale(finalScaleX, 0.3f).SetEase(Ease.Linear);

        StartCoroutine(PlayAudioClipCrosshair());

        return;
    }

    private void Update()
    {
        var mambo = Mambo.GetPlayer();

        //if reachable to the player's gun, color it green
        if ((crosshairSR.transform.position - mambo.transform.position).magnitude <= _fireRange)
        {
            crosshairSR.color = new Color(0.0f, 1.0f, 0.0f, _crosshairAlpha);
            // The in-range event is sent at most once per bullseye.
            if (!_deltaDNASent)
            {
                switch (_tutorialCount)
                {
                    case 1: DeltaDNAManager.SendFTUE("Tutorial_Shoot_Ratio_1"); break;
                    case 2: DeltaDNAManager.SendFTUE("Tutorial_Shoot_Ratio_2"); break;
                    case 3: DeltaDNAManager.SendFTUE("Tutorial_Shoot_Ratio_3"); break;
                }
                _deltaDNASent = true;
            }
        }
        else //otherwise color it red
        {
            crosshairSR.color = new Color(1.0f, 0.0f, 0.0f, _crosshairAlpha);
        }
    }

    private IEnumerator PlayAudioClipCrosshair()
    {
        yield return new WaitForSeconds(0.25f);
        AudioManager.instance.gameSource.PlayOneShot(audioClipCrosshair);
        yield return null;
    }

    protected override void OnDestroyByHits()
    {
        switch (_tutorialCount)
        {
            case 1: DeltaDNAManager.SendFTUE("Tutorial_Shoot_Enemy_1"); break;
            case 2: DeltaDNAManager.SendFTUE("Tutorial_Shoot_Enemy_2"); break;
            case 3: DeltaDNAManager.SendFTUE("Tutorial_Shoot_Enemy_3"); break;
        }

        // The tutorial event is sent first, then the base destruction, then the tutorial
        // listeners.
        base.OnDestroyByHits();
        EventManager.instance.onEnemyTutorialBullseyeDestroyed.Invoke();
    }
}

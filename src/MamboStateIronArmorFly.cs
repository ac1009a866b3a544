/*
 * Controls the flying iron armor state. Each frame it turns a gun angle toward the first shootable
 * target in the player's list and picks a body sprite from that angle or from vertical speed. It
 * fires when the gun is lined up and the cooldown has passed, reads swipes to move between three
 * heights above the water, and updates the horizontal auto-movement speed. A height change uses
 * four fields together: a swipe sets _targetLevel, resets _elapsedTarget and records
 * _heightChangeStartPos, then y eases toward the target over one second. _currentLevel only
 * catches up when the timer reaches the full duration. OnStateEnter must run first, because it
 * snaps the player to the middle level.
 */
using UnityEngine;
using SmartLocalization;
using System;
using UnityEngine.UI;

public class MamboStateIronArmorFly : MamboStateIronArmorMachineBehaviour
{
    /// <summary>
    /// Length in seconds of a height transition. The update also treats an elapsed time equal to
    /// this value as "no transition running", and it accepts a new swipe after a quarter of it
    /// (0.25 s).
    /// </summary>
    private const float _changeHeightDuration = 1f;

    private FlyingLevel _currentLevel;
    private FlyingLevel _targetLevel;
    private float _elapsedTarget;
    private float _heightChangeStartPos;
    private float _angle;
    private float _lastFireTime;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateEnter(animator, stateInfo, layerIndex);

        _player.canBeShot = true;

        _currentLevel = FlyingLevel.Mid;
        _targetLevel = _currentLevel;
        // Starting the timer at the full duration makes the update skip its interpolation branch
        // until a swipe resets it.
        _elapsedTarget = _changeHeightDuration;
        Vector3 pos = _player.transform.position;
        pos.y = GetTargetYWithLevel(_currentLevel);
        _player.transform.position = pos;

        _angle = 0f;
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateUpdate(animator, stateInfo, layerIndex);

        // With no usable target the desired angle stays 0, so the gun eases back to its rest
        // angle.
        float targetAngle = 0f;
        Enemy target = null;
        // The first entry in list order that is non-null and CanBeShot wins, and the loop stops
        // there.
        for(int i = 0; i < _player.shootingTargets.Count; i++)
        {
            Enemy candidate = _player.shootingTargets[i];
            if(candidate != null && candidate.CanBeShot())
            {
                target = candidate;
                Vector2 gunPosition = (Vector2)_player.transform.position;
                Vector2 direction = Vector2.right.Rotate(_player.transform.eulerAngles.z);
                Vector2 directionToTarget = (Vector2)target.transform.position + target.targetOffset - gunPosition;
                targetAngle = Vector2Extension.Angle360(direction, directionToTarget);
                break;
            }
        }

        // Normalizes to [0, 360). For example, -30 becomes 330 and 370 becomes 10. The negative
        // case is handled first because C# % keeps the sign of the left operand.
        if(targetAngle < 0f)
        {
            targetAngle += 360f;
        }
        targetAngle = targetAngle % 360;

        // During bullet time the per-frame rotation step is multiplied by 4.
        float aimSpeed = GameManager.instance.IsBulletTimeEnabled() ? 4f : 1f;
        // MoveTowardsAngle takes the shorter way across the 0/360 wrap and moves at most deltaTime
        // * gunRotationSpeed * aimSpeed degrees per frame.
        _angle = Mathf.MoveTowardsAngle(_angle, targetAngle, Time.deltaTime * _vehicle.gunRotationSpeed * aimSpeed);
        
        if(_angle < 0f)
        {
            _angle += 360f;
        }
        _angle = _angle % 360;

        // frameIndex stays 0 only in the branch with no target. A shot needs a target, so it
        // always uses an index computed by the aiming branch below.
        int frameIndex = 0;
        // _angle is already in [0, 360), so this branch runs only for angles in [0, 1) while no
        // target exists. An angle such as 359.5 still uses the aiming sprites.
        if(target == null && Mathf.Abs(_angle) < 1f)
        {
            // Above 2 uses the second up sprite and (1, 2] the first. Below -2 uses the second
            // down sprite and [-2, -1) the first. Anything in between is idle.
            if(_vehicle.velocity.y > 2f)
            {
                _vehicle.bodySpriteRenderer.sprite = _vehicle.flyUpSprites[1];
            }
            else if(_vehicle.velocity.y > 1f)
            {
                _vehicle.bodySpriteRenderer.sprite = _vehicle.flyUpSprites[0];
            }
            else if(_vehicle.velocity.y < -2f)
            {
                _vehicle.bodySpriteRenderer.sprite = _vehicle.flyDownSprites[1];
            }
            else if(_vehicle.velocity.y < -1f)
            {
                _vehicle.bodySpriteRenderer.sprite = _vehicle.flyDownSprites[0];
            }
            else
            {
                _vehicle.bodySpriteRenderer.sprite = _vehicle.idleSprite;
            }
        } 
        else
        {
            // The half-step offset centres each sprite on its angle. With 8 sprites the step is
            // 45: an angle of 350 gives 372.5 % 360 = 12.5, so index 0, and 30 gives 52.5, so
            // index 1. Because finalAngle ends in [0, 360), the index stays below the array
            // length.
            float angleStep = 360f / _vehicle.aimingSprites.Length;
            float finalAngle = _angle + angleStep * 0.5f;
            finalAngle = finalAngle % 360;
            if(finalAngle < 0f)
            {
                finalAngle += 360;
            }
            frameIndex = Mathf.FloorToInt(finalAngle / angleStep);

            _vehicle.bodySpriteRenderer.sprite = _vehicle.aimingSprites[frameIndex];
        }

        // In bullet time the required interval between shots shrinks to a quarter of fireRate.
        float inverselyConstantSlomo = GameManager.instance.IsBulletTimeEnabled() ? 0.25f : 1f;
        float fireRateCheck = _vehicle.fireRate * inverselyConstantSlomo;
        // A shot needs a target, a plain difference of less than 5 degrees between the current and
        // desired angle, and at least fireRateCheck seconds since the last shot.
        bool canFire = target != null && 
                        Mathf.Abs(_angle - targetAngle) < 5f &&
                        Time.time - _lastFireTime >= fireRateCheck;

        if(canFire)
        {
            _lastFireTime = Time.time;

            // The spread is uniform around the aim. For example, a dispersion of 10 gives an
            // offset in [-5, 5].
            float playerFireAngleDispersion = UnityEngine.Random.Range(-_vehicle.fireAngleDispersion * 0.5f, _vehicle.fireAngleDispersion * 0.5f);
            float playerFireAngle = targetAngle + playerFireAngleDispersion;

            Vector3 spawnPosition = _player.transform.position + (Vector3)_vehicle.gunOffsets[frameIndex];
            Quaternion fireRotation = Quaternion.Euler(0, 0, -playerFireAngle);

            Gun gun = Instantiate(_vehicle.gunPrefab);
            gun.transform.position = spawnPosition;
            gun.transform.rotation = fireRotation;
            gun.enemyGun = false;
            gun.firePower = GameManager.instance.stage.GetEnemyHealthMultiplier(GameManager.instance.stage.dpsRequired);
            Vector2 direction = Vector2.right.Rotate(gun.transform.rotation.eulerAngles.z);
            // The target point is one unit ahead along the gun's rotation, so it only gives the
            // bullet a direction.
            gun.targetPosition = (Vector2)gun.transform.position + direction;

            // Effects
            Transform gunEffect = Instantiate(_vehicle.sfxBurstPrefab);
            gunEffect.transform.position = spawnPosition;
            gunEffect.transform.rotation = fireRotation;
            // The burst is parented so it follows the player. The lighting flash is not parented
            // and stays where it spawned.
            gunEffect.SetParent(_player.transform);

            Transform lightingInstance = Instantiate(SfxManager.instance.sfxGunLightingBlue);
            lightingInstance.position = spawnPosition;
            lightingInstance.rotation = fireRotation;

            AudioManager.PlayOneShotPitched(_vehicle.audioClipOnGunFire);
        }

        // Swipes are read only when no transition is running or when the current one is at least
        // 0.25 s old, which lets moves be chained.
        if (_targetLevel == _currentLevel || _elapsedTarget > _changeHeightDuration * 0.25f)
        {
            if (ScreenTouchManager.instance.UseSwipeUp())
            {
                // Each swipe moves the target one level. A swipe up at Top and a swipe down at
                // Bottom do nothing. Recording the current y as the start lets a chained move ease
                // on from a mid-flight height.
                if (_targetLevel == FlyingLevel.Mid)
                {
                    _targetLevel = FlyingLevel.Top;
                    _elapsedTarget = 0f;
                    _heightChangeStartPos = _player.transform.position.y;
                    AudioManager.instance.gameSource.PlayOneShot(_vehicle.audioClipChangeHeight);
                }
                else if (_targetLevel == FlyingLevel.Bottom)
                {
                    _targetLevel = FlyingLevel.Mid;
                    _elapsedTarget = 0f;
                    _heightChangeStartPos = _player.transform.position.y;
                    AudioManager.instance.gameSource.PlayOneShot(_vehicle.audioClipChangeHeight);
                }
            }
            else if (ScreenTouchManager.instance.UseSwipeDown())
            {
                if (_targetLevel == FlyingLevel.Top)
                {
                    _targetLevel = FlyingLevel.Mid;
                    _elapsedTarget = 0f;
                    _heightChangeStartPos = _player.transform.position.y;
                    AudioManager.instance.gameSource.PlayOneShot(_vehicle.audioClipChangeHeight);
                }
                else if (_targetLevel == FlyingLevel.Mid)
                {
                    _targetLevel = FlyingLevel.Bottom;
                    _elapsedTarget = 0f;
                    _heightChangeStartPos = _player.transform.position.y;
                    AudioManager.instance.gameSource.PlayOneShot(_vehicle.audioClipChangeHeight);
                }
            }
        }

        // When no transition runs, y keeps its current value.
        float targetY = _player.transform.position.y;
        if (_elapsedTarget < _changeHeightDuration)
        {
            // Clamping to exactly the duration lets the equality check below succeed on the last
            // step.
            _elapsedTarget = Mathf.Min(_elapsedTarget + Time.deltaTime, _changeHeightDuration);
            float t = Easing.Exponential.Out(_elapsedTarget / _changeHeightDuration);
            float targetPos = GetTargetYWithLevel(_targetLevel);
            // t goes from 0 to 1, so y moves from the recorded start height to the target level's
            // height.
            targetY = Mathf.Lerp(_heightChangeStartPos, targetPos, t);

            if (_elapsedTarget == _changeHeightDuration)
            {
                _currentLevel = _targetLevel;
            }
        }

        UpdateVelocityX();
        Vector3 position = _player.transform.position;
        position.y = targetY;
        _player.transform.position = position;
    }

    /// <summary>
    /// Bottom, Mid and Top sit 1, 4 and 7 units above the water height, which is read on every
    /// call.
    /// </summary>
    private float GetTargetYWithLevel(FlyingLevel level)
    {
        float heightFactor = level == FlyingLevel.Bottom ? 1f :
                            level == FlyingLevel.Top ? 7f :
                            4f;

        float waterHeight = Water2D.GetWater2D().waterHeight;
        return waterHeight + heightFactor;
    }

    /// <summary>
    /// Touching adds acceleration * deltaTime; otherwise decceleration * deltaTime is added. Speed
    /// moving outward is zeroed only when x is approximately at a bound. The result is then clamped
    /// to the vehicle's min/max and written back.
    /// </summary>
    private void UpdateVelocityX()
    {
        float velocityX = _vehicle.autoMovementVelocityX;

        if (ScreenTouchManager.instance.IsTouchingScreen())
        {
            velocityX += Time.deltaTime * _vehicle.acceleration;
        }
        else
        {
            velocityX += Time.deltaTime * _vehicle.decceleration;
        }

        if(velocityX > 0 && Mathf.Approximately(_player.transform.position.x, _vehicle.maxPositionX))
        {
            velocityX = 0f;
        }
        else if(velocityX < 0 && Mathf.Approximately(_player.transform.position.x, _vehicle.minPositionX))
        {
            velocityX = 0f;
        }

        velocityX = Mathf.Clamp(velocityX, _vehicle.autoMovementMinVelocityX, _vehicle.autoMovementMaxVelocityX);
        _vehicle.autoMovementVelocityX = velocityX;
    }

    public enum FlyingLevel
    {
        Bottom = 0,
        Mid = 1,
        Top = 2,
    }
}

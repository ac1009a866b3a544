using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A weapon drawn with one sprite per aim angle, since sprites don't rotate by themselves. It
/// shows the sprite whose angle is nearest to the target and fires from that sprite's muzzle along
/// that sprite's angle. EnemySpriteAimAccessory follows the same aim index.
/// </summary>
public class EnemyWeaponSourceSpriteAim : EnemyWeaponSource
{
    public SpriteRenderer spriteRenderer;

    /// <summary>
    /// One entry per aim: its sprite, its world angle in degrees (counterclockwise from the
    /// right) and its muzzle in this object's local space.
    /// </summary>
    public List<Sprite> aimSprites = new List<Sprite>();
    public List<float> aimAngles = new List<float>();
    public List<Vector2> aimSourcePositions = new List<Vector2>();

    private int _aimIndex;

    /// <summary>
    /// The current aim's muzzle, in world space.
    /// </summary>
    public Vector2 weaponStartPosition
    {
        get
        {
            if (_aimIndex < aimSourcePositions.Count)
            {
                return transform.TransformPoint(aimSourcePositions[_aimIndex]);
            }
            return transform.position;
        }
    }

    public int GetAimIndex()
    {
        return _aimIndex;
    }

    /// <summary>
    /// Unit vector along the current aim's angle.
    /// </summary>
    public Vector2 GetBurstDirection()
    {
        if (_aimIndex < aimAngles.Count)
        {
            float angle = aimAngles[_aimIndex] * Mathf.Deg2Rad;
            return new Vector2(Mathf.Cos(angle), Mathf.Sin(angle));
        }
        return (weaponTargetPosition - (Vector2)transform.position).normalized;
    }

    protected override void Update()
    {
        base.Update();
        UpdateAim();
    }

    /// <summary>
    /// Picks the aim whose angle is nearest to the direction of the target, and shows its sprite.
    /// </summary>
    private void UpdateAim()
    {
        Vector2 toTarget = weaponTargetPosition - (Vector2)transform.position;
        float targetAngle = Mathf.Atan2(toTarget.y, toTarget.x) * Mathf.Rad2Deg;

        float best = float.MaxValue;
        for (int i = 0; i < aimAngles.Count; i++)
        {
            float diff = Mathf.Abs(Mathf.DeltaAngle(aimAngles[i], targetAngle));
            if (diff < best)
            {
                best = diff;
                _aimIndex = i;
            }
        }

        if (spriteRenderer != null && _aimIndex < aimSprites.Count)
        {
            spriteRenderer.sprite = aimSprites[_aimIndex];
        }
    }

    protected override Vector2 GetShotPosition(int shotIndex)
    {
        UpdateAim();
        return weaponStartPosition;
    }

    protected override Vector2 GetShotTarget(Vector2 position)
    {
        return position + GetBurstDirection() * Vector2.Distance(position, weaponTargetPosition);
    }
}

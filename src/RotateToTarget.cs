using UnityEngine;

/// <summary>
/// Turns its object so that aimDirection points toward the player, never further than maxAngle
/// from its rest rotation, at up to speed degrees a second. LockTarget keeps aiming at where the
/// player was at that moment; UnlockTarget follows the player again.
/// </summary>
public class RotateToTarget : MonoBehaviour
{
    public float maxAngle;

    public float speed = 90f;

    /// <summary>
    /// The direction, at rest rotation, that is turned toward the target.
    /// </summary>
    public Vector2 aimDirection = Vector2.left;

    private bool _locked;
    private Vector2 _lockedTargetPosition;

    public void LockTarget()
    {
        _lockedTargetPosition = Mambo.GetPlayer().GetPositionToTargetByEnemy();
        _locked = true;
    }

    public void UnlockTarget()
    {
        _locked = false;
    }

    void Update()
    {
        Vector2 target = _locked ? _lockedTargetPosition : Mambo.GetPlayer().GetPositionToTargetByEnemy();
        Vector2 toTarget = target - (Vector2)transform.position;

        float restAngle = Mathf.Atan2(aimDirection.y, aimDirection.x) * Mathf.Rad2Deg;
        float targetAngle = Mathf.Atan2(toTarget.y, toTarget.x) * Mathf.Rad2Deg;
        float angle = Mathf.Clamp(Mathf.DeltaAngle(restAngle, targetAngle), -maxAngle, maxAngle);

        float z = Mathf.MoveTowardsAngle(transform.eulerAngles.z, angle, speed * Time.deltaTime);
        transform.rotation = Quaternion.Euler(0f, 0f, z);
    }
}

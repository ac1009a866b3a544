/*
 * Runs the helicopter's aiming state. Each frame it moves the helicopter along x until the
 * player's target point falls inside a fire cone around the laser's direction. While the player
 * stays in the cone it brakes and builds up lock time, and sets "fire" once that time is long
 * enough. The velocity it changes is stored on the shared EnemyHelicopter, so later states start
 * from the speed this state leaves behind.
 */
using UnityEngine;

public class EnemyHelicopterAim : StateMachineBehaviour {
    private EnemyHelicopter _helicopter;
    private Mambo _player;
    /// <summary>
    /// Seconds the player has stayed in the cone while a shot was allowed; it drains back toward 0
    /// on the other frames and never goes below 0.
    /// </summary>
    private float _elapsedLockTime = 0;

	// OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        _helicopter = animator.GetComponent<EnemyHelicopter>();
        _player = Mambo.GetPlayer();
        _elapsedLockTime = 0;

        // Rotation toward the target is switched on and unlocked on every entry, so a lock set by
        // the warning state does not carry into aiming.
        _helicopter.rotateToTarget.enabled = true;
        _helicopter.rotateToTarget.UnlockTarget();
	}

	// OnStateUpdate is called on each Update frame between OnStateEnter and OnStateExit callbacks
	public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        float minX = _helicopter.screenMargin;
        float maxX = Camera.main.GetOrtographicSizeWidth() * 2 - _helicopter.screenMargin;

        // The cone is centred on the laser direction, so a fireConeAngle of 30 accepts signed
        // angles from -15 to 15.
        float minAngle = -(_helicopter.fireConeAngle * 0.5f);
        float maxAngle = (_helicopter.fireConeAngle * 0.5f);		
		
        float deceleration = _helicopter.acceleration.LerpByGameDifficulty() * 0.1f;

        Vector2 pToP = _player.GetPositionToTargetByEnemy() - (Vector2)_helicopter.laserRoot.transform.position;

        Vector2 lookAtV = Vector2.right.Rotate(_helicopter.laserRoot.eulerAngles.z);

        float angleDiff = Vector2Extension.AngleSigned(lookAtV, pToP);

        bool letGo = false;
        bool letCome = false;

        // Beyond max fire range only the sign of the offset's x decides the direction: negative x
        // drives velocity negative, and anything else drives it positive.
        if (pToP.magnitude > _helicopter.weaponSource.weaponData.fireRange.max)
        {
            if (pToP.x < 0) {
                letCome = true;
            }
            else {
                letGo = true;
            }
        }
        else {
            if (angleDiff >= minAngle && angleDiff <= maxAngle) {			
                // Braking uses a tenth of the acceleration, and Max(0, ...) keeps a long frame
                // from reversing the velocity; for example, a deceleration of 2 and a deltaTime of
                // 0.02 give a factor of 0.96.
                _helicopter.velocity *= Mathf.Max(0, 1 - Time.deltaTime * deceleration);

                if (_helicopter.lockAimToFire && _player.canBeShot && pToP.magnitude <= _helicopter.weaponSource.weaponData.fireRange.max) {
                    _elapsedLockTime += Time.deltaTime;
                    // The trigger is set again on every frame past the threshold until the
                    // animator leaves this state.
                    if (_elapsedLockTime >= _helicopter.fireLockTime.LerpByGameDifficultyInverse()) {
                        animator.SetTrigger("fire");
                    }
                }
                else {
                    _elapsedLockTime = Mathf.Max( _elapsedLockTime - Time.deltaTime, 0);
                }			
            }
            else if (angleDiff > 0) {
                letCome = true;
                _elapsedLockTime = Mathf.Max( _elapsedLockTime - Time.deltaTime, 0);
            }
            else {
                letGo = true;
                _elapsedLockTime = Mathf.Max( _elapsedLockTime - Time.deltaTime, 0);
            }
        }

        if (letCome) {
            // Once past the margin, the helicopter brakes at five times the normal rate instead of
            // gaining more speed in that direction.
            if (_helicopter.transform.position.x < minX) {
                _helicopter.velocity *= Mathf.Max(0, 1 - Time.deltaTime * deceleration * 5);
            }
            else {
                _helicopter.velocity = Mathf.Max(_helicopter.velocity - Time.deltaTime * _helicopter.acceleration.LerpByGameDifficulty(), -_helicopter.maxVelocity.LerpByGameDifficulty());
            }
        }
        else if (letGo) {
            if (_helicopter.transform.position.x > maxX) {
                _helicopter.velocity *= Mathf.Max(0, 1 - Time.deltaTime * deceleration * 5);
            }
            else {
                _helicopter.velocity = Mathf.Min(_helicopter.velocity + Time.deltaTime * _helicopter.acceleration.LerpByGameDifficulty(), _helicopter.maxVelocity.LerpByGameDifficulty());
            }
        }

        Vector3 pos = _helicopter.transform.position;
        pos.x += _helicopter.velocity * Time.deltaTime;
        _helicopter.transform.position = pos;

        Terrain2D terrain = Terrain2D.GetTerrain2D();
        float terrainHeight = terrain.GetHeight(_helicopter.weaponSource.weaponTargetPosition.x);

        // Half the vertical gap to the terrain under the weapon target, divided by the sine of the
        // laser angle, with 1 as the lowest scale. For example, a laser at y 10 over terrain at 2
        // with angle 330 gives 4 / -0.5, so a scale of 8.
        float scaleY = Mathf.Max(1, Mathf.Abs((_helicopter.laserRoot.transform.position.y - terrainHeight) * 0.5f / Mathf.Sin(Mathf.Deg2Rad * _helicopter.laserRoot.eulerAngles.z)));
        Vector3 vScale = new Vector3(scaleY, 1, 1);
        _helicopter.laserRoot.localScale = vScale;

        // The flying time is compared here; nothing in this state adds to it.
        if (_helicopter.elapsedFlyingTime >= _helicopter.flyingTime.LerpByGameDifficulty()) {
            animator.SetTrigger("end");
        }
    }
}

using UnityEngine;
using DG.Tweening;

/// <summary>
/// Entry starts FROM_X beyond twice the orthographic width, at terrainMaxHeight plus the flying
/// height, tilted to maxAngle. The helicopter slides in over _entryTime while levelling out.
/// </summary>
public class EnemyHelicopterGoIn : StateMachineBehaviour {
    private float _elapsedTime;
    private float _entryTime = 1;
    private float _laserOpacity;
    private EnemyHelicopter _helicopter;
    
	// OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        _elapsedTime = 0;
        _helicopter = animator.GetComponent<EnemyHelicopter>();

        // The weapon stays off during entry and is re-enabled in OnStateExit.
        _helicopter.weaponSource.enabled = false;

        const float FROM_X = 2;

        Vector2 initPos = new Vector2(Camera.main.GetOrtographicSizeWidth() * 2 + FROM_X, Terrain2D.GetTerrain2D().terrainMaxHeight + _helicopter.flyingHeightFromTerrain);

        _helicopter.transform.rotation = Quaternion.Euler(0, 0, _helicopter.rotateToTarget.maxAngle);
        _helicopter.transform.position = initPos;

        _helicopter.transform.DOMoveX(Camera.main.GetOrtographicSizeWidth() * 2 - 4, _entryTime);

        _helicopter.transform.DORotate(Vector3.zero, _entryTime);

        Color c = _helicopter.laserRenderer.color;
        // Saves the laser's own alpha and hides it. On exit it fades back to that alpha over 0.5
        // seconds.
        _laserOpacity = c.a;
        c.a = 0;
        _helicopter.laserRenderer.color = c;

        if (_helicopter.burstLoop != null) {
            _helicopter.burstLoop.gameObject.SetActive(false);
        }

        if (_helicopter.secondBurstLoop != null)
        {
            _helicopter.secondBurstLoop.gameObject.SetActive(false);
        }

        // Rotation is left to the DORotate tween here. The aim state turns rotateToTarget back on.
        _helicopter.rotateToTarget.enabled = false;
    }

	// OnStateUpdate is called on each Update frame between OnStateEnter and OnStateExit callbacks
	public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        _elapsedTime += Time.deltaTime;
        if( _elapsedTime > _entryTime) {
            animator.SetTrigger("aim");
        }
    }

	// OnStateExit is called when a transition ends and the state machine finishes evaluating this state
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        _helicopter.laserRenderer.DOFade(_laserOpacity, 0.5f);

        _helicopter.weaponSource.enabled = true;
    }
}

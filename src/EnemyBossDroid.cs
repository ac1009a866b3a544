/*
 * Runs the boss droid enemy on a Spine skeleton. Start looks up bones, point attachments and
 * warning slots by name. Update then moves the foot nodes and the weapon source positions to match
 * the skeleton every frame, and plays footstep sounds at the wrap and the midpoint of the walking
 * cycle. The Animator state behaviours below drive the fight by calling AimToPosition, WarnAttack,
 * WarnJump and SpawnJetpacks and by firing the weapon sources. Entry hands over to Aim, Aim sets
 * "jump", Jump sets "back" after landing, and Back sets "aim" again.
 */
using UnityEngine;
using Spine.Unity;
using SpineAnimationState = Spine.AnimationState;
using Spine;

public class EnemyBossDroid : Enemy
{
	[Header("Boss droid")]
	public SkeletonAnimation skeletonAnimation;
	public Transform footFrontNode;
	public Transform footBackNode;
	public AudioSource footFrontAudioSource;
	public AudioSource footBackAudioSource;
	public Rigidbody2D droidRigidBody2D;
	public EnemyWeaponSourceFixedDouble weaponSourceMachineGun;
	public EnemyWeaponSourceFixed weaponSourceMortar;
	public HorizontalStayMovement horizontalStayMovement;

	/// <summary>
	/// Found by name in Start and read every frame by Update and AimToPosition, so Start must run
	/// before either of them.
	/// </summary>
	private Spine.PointAttachment _weaponSourceFrontPointAttachment;
	private Spine.PointAttachment _weaponSourceBackPointAttachment;
	private Spine.Bone _footFrontBone;
	private Spine.Bone _footBackBone;
	private Spine.Bone _armFrontBone;
	private Spine.Bone _armFrontBoneConstraint;
	private Spine.Bone _armBackBoneConstraint;
	private Spine.Bone _handFrontBone;
	private Spine.Bone _handBackBone;
	private Spine.Slot _warningAttackSlot;
	private Spine.Slot _warningJumpSlot;
	/// <summary>
	/// Distance from the arm bone to the front arm constraint when Start runs. AimToPosition holds
	/// the constraint at 1.1 times this distance from the arm.
	/// </summary>
	private float _armFrontBoneConstraintDistance;
	/// <summary>
	/// Walking cycle fraction seen on the previous frame. Starting at 1 makes the first measured
	/// frame count as a wrap, so the front footstep plays at once.
	/// </summary>
	private float _lastWalkingAnimationPercentage = 1f;

	public AudioSource audioSourceFireWarning;

	protected override void Start()
	{
		base.Start();

		_footFrontBone = skeletonAnimation.skeleton.FindBone("footFront");
		_footBackBone = skeletonAnimation.skeleton.FindBone("footBack");
		_weaponSourceFrontPointAttachment = (Spine.PointAttachment)skeletonAnimation.skeleton.GetAttachment("weaponSourceFront", "weaponSourceFront");
		_weaponSourceBackPointAttachment = (Spine.PointAttachment)skeletonAnimation.skeleton.GetAttachment("weaponSourceBack", "weaponSourceBack");
		_armFrontBone = skeletonAnimation.skeleton.FindBone("armFront");
		_armFrontBoneConstraint = skeletonAnimation.skeleton.FindBone("constraintArmFront");
		_armBackBoneConstraint = skeletonAnimation.skeleton.FindBone("constraintArmBack");
		_handFrontBone = skeletonAnimation.skeleton.FindBone("handFront");
		_handBackBone = skeletonAnimation.skeleton.FindBone("handBack");
		_warningAttackSlot = skeletonAnimation.skeleton.FindSlot("warningAttack");
		_warningJumpSlot = skeletonAnimation.skeleton.FindSlot("warningJump");
		// Both warning slots start fully transparent. WarningSlotCoroutine is the only code here
		// that shows them.
		_warningJumpSlot.SetColor(new Color(0f, 0f, 0f, 0f));
		_warningAttackSlot.SetColor(new Color(0f, 0f, 0f, 0f));

		_armFrontBoneConstraintDistance = (_armFrontBoneConstraint.GetLocalPosition() - _armFrontBone.GetLocalPosition()).magnitude;

		// The foot sources stay silent until Update detects a step.
		footFrontAudioSource.Stop();
		footBackAudioSource.Stop();
	}

	/// <summary>
	/// Plays the warning sound and flashes the attack slot three times over 1.5 s. The returned
	/// duration lets a caller time its follow-up.
	/// </summary>
	public float WarnAttack()
	{
		float duration = 1.5f;
		audioSourceFireWarning.Play();
		StartCoroutine(WarningSlotCoroutine(_warningAttackSlot,duration,3));
		return duration;
	}

	public float WarnJump()
	{
		float duration = 1.5f;
		StartCoroutine(WarningSlotCoroutine(_warningJumpSlot,duration,3));
		return duration;
	}

	/// <summary>
	/// Splits the duration into numWarnings fade-in/fade-out loops. For example, 1.5 s and 3
	/// warnings give 0.5 s loops: alpha rises with a cubic ease-out for 0.25 s, then falls with a
	/// cubic ease-in for 0.25 s. The slot is left transparent at the end.
	/// </summary>
	private System.Collections.IEnumerator WarningSlotCoroutine(Spine.Slot slot, float duration, int numWarnings)
	{
		float loopDuration = duration/numWarnings;
		float halfLoopDuration = loopDuration * 0.5f;

		for(int i=0; i<numWarnings; i++)
		{
			float elapsed = 0f;
			while(elapsed < loopDuration)
			{
				// Clamping to loopDuration makes the last frame of each loop feed 0 to the
				// fade-out ease, so no loop ends partway through its fade.
				elapsed = Mathf.Min(elapsed+Time.deltaTime,loopDuration);
				float alpha;
				if(elapsed <= halfLoopDuration)
					alpha = Easing.Cubic.Out(elapsed / halfLoopDuration);
				else
					alpha = Easing.Cubic.In((loopDuration-elapsed) / halfLoopDuration);
				slot.SetColor(new Color(1f, 1f, 1f, alpha));
				yield return null;
			}
		}
		slot.SetColor(new Color(1f, 1f, 1f, 0f));
	}

	public void SpawnJetpacks()
	{
		StartCoroutine(SpawnJetpacksCoroutine());
	}

	private System.Collections.IEnumerator SpawnJetpacksCoroutine()
	{
		int numSpawnedEnemies = 4;

		for(int i=0; i<numSpawnedEnemies; i++)
		{
			// Stops early once the boss is dead. Otherwise it spawns up to four jetpack enemies,
			// 0.7 to 1.2 s apart.
			if(healthBar.health <= 0)
				break;

			EnemyManager.instance.InstantiateEnemy(Enemy.Type.JetpackBasic);

			float waitTime = Random.Range(0.7f,1.2f);
			yield return new WaitForSeconds(waitTime);
		}
	}

	void Update()
	{
		// Footstep detection and speed syncing only apply while the walking animation is set.
		if (skeletonAnimation.AnimationName.Equals("walking")) 
		{
			SpineAnimationState state = skeletonAnimation.state;
			Spine.TrackEntry track = state.GetCurrent(0);
			float animationDuration = track.Animation.Duration;
			// The modulo maps the running track time onto one cycle. For example, a 2 s cycle at
			// TrackTime 5.2 gives time 1.2 and percentage 0.6.
			float animationTime = track.TrackTime % animationDuration;
			float animationPercentage = animationTime / animationDuration;
			// Ties the walking pace to the terrain scroll speed, at a quarter of it.
			skeletonAnimation.timeScale = Terrain2D.GetTerrain2D().terrainSpeed * 0.25f;
			// While the animation is frozen, no steps fire and the last percentage is kept.
			if(skeletonAnimation.timeScale > 0f)
			{
				// A drop in the cycle fraction means it wrapped to the start, which is the front
				// foot's landing. Dust spawns half a unit above the foot node.
				if(_lastWalkingAnimationPercentage > animationPercentage)
				{
					footFrontAudioSource.Stop();
					footFrontAudioSource.Play();
					Instantiate(SfxManager.instance.sfxLanding,footFrontNode.position+Vector3.up*0.5f,Quaternion.identity);
				}
				// Crossing the cycle's midpoint is the back foot's landing.
				if(_lastWalkingAnimationPercentage < 0.5f && animationPercentage >= 0.5f)
				{
					footBackAudioSource.Stop();
					footBackAudioSource.Play();
					Instantiate(SfxManager.instance.sfxLanding,footBackNode.position+Vector3.up*0.5f,Quaternion.identity);
				}
				_lastWalkingAnimationPercentage = animationPercentage;
			}
			// Stretches the front footstep clip over one cycle's real length. For example, a 1 s
			// clip, a 2 s cycle and timeScale 0.5 give a 4 s cycle and pitch 0.25.
			footFrontAudioSource.pitch = footFrontAudioSource.clip.length / (animationDuration/skeletonAnimation.timeScale);
		}

		// Foot nodes follow their bones in world space whatever animation is playing. The Jump
		// state's ground test and the footstep dust read them.
		footFrontNode.position = _footFrontBone.GetWorldPosition(skeletonAnimation.transform);
		footBackNode.position = _footBackBone.GetWorldPosition(skeletonAnimation.transform);
		// Muzzle positions come from the hand point attachments and are converted into the
		// weapon's local space. The aim vector is the right vector rotated by the front hand's
		// world rotation.
		weaponSourceMachineGun.sourcePosition1 = weaponSourceMachineGun.transform.InverseTransformPoint(_weaponSourceFrontPointAttachment.GetWorldPosition(_handFrontBone,skeletonAnimation.transform));
		weaponSourceMachineGun.sourcePosition2 = weaponSourceMachineGun.transform.InverseTransformPoint(_weaponSourceBackPointAttachment.GetWorldPosition(_handBackBone,skeletonAnimation.transform));
		weaponSourceMachineGun.autoTargetVector = Vector2Extension.Rotate(Vector2.right,_handFrontBone.LocalToWorldRotation(0f));

		// The mortar shares the front muzzle and the machine gun's aim.
		weaponSourceMortar.sourcePosition = weaponSourceMachineGun.sourcePosition1;
		weaponSourceMortar.autoTargetVector = weaponSourceMachineGun.autoTargetVector;
	}

	/// <summary>
	/// Turns the target into an offset from the skeleton. It places the front constraint there only
	/// to read back its local position, and keeps just the direction from the arm bone. It then
	/// projects to 1.1 times the rest distance and eases the constraint from its old spot at 5
	/// units per second (0.1 per frame at 0.02 s). The back constraint, when bothHands is set,
	/// moves straight toward the offset at the same rate.
	/// </summary>
	public void AimToPosition(Vector2 position, bool bothHands = true)
	{
		Vector2 targetPosition = position - (Vector2)skeletonAnimation.transform.position;

		// Read before SetPositionSkeletonSpace, which overwrites the position that the smoothing
		// starts from.
		Vector2 lastPosition = _armFrontBoneConstraint.GetLocalPosition();

		_armFrontBoneConstraint.SetPositionSkeletonSpace(targetPosition);

		Vector2 sourcePosition = _armFrontBoneConstraint.GetLocalPosition();
		Vector2 sourceConstraintDirection = (sourcePosition - _armFrontBone.GetLocalPosition()).normalized;
		Vector2 sourceConstraint = _armFrontBone.GetLocalPosition() + sourceConstraintDirection*_armFrontBoneConstraintDistance*1.1f;

		Vector2 filteredPosition = Vector2.MoveTowards(lastPosition,sourceConstraint,5f*Time.deltaTime);
		
		_armFrontBoneConstraint.SetPosition(filteredPosition);
		if(bothHands)
			_armBackBoneConstraint.SetPosition(Vector2.MoveTowards(_armBackBoneConstraint.GetLocalPosition(),targetPosition,5f*Time.deltaTime));
	}
}

public class EnemyBossDroidAim : StateMachineBehaviour 
{
	private EnemyBossDroid _droid;
	/// <summary>
	/// Counts entries to this state and is never reset, so the jetpack wave only happens on the
	/// second and later entries.
	/// </summary>
	private int _numEntries;
	private int _numBursts;
	private float _elapsedBurst;
	private float _nextBurst;
	private bool _warned;

	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) 
	{
		_droid = animator.GetComponent<EnemyBossDroid>();
		_numEntries++;
		_numBursts = 0;
		_elapsedBurst = 0f;
		_warned = false;
		CalcNextBurst();
	}

	public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) 
	{
		_droid.AimToPosition(Mambo.GetPlayer().transform.position);

		_elapsedBurst += Time.deltaTime;
		// Bursts fire on the first three intervals, and jetpacks spawn at the second one. At the
		// fourth, numBursts is 3, so "jump" is set instead and the timer is not reset.
		if(_elapsedBurst >= _nextBurst)
		{
			if(_numBursts == 1 && _numEntries > 1)
				_droid.SpawnJetpacks();
			
			if(_numBursts >= 3)
			{
				animator.SetTrigger("jump");
			}
			else
			{
				_droid.weaponSourceMachineGun.FireOneBurst(false);
				_elapsedBurst = 0f;
				_warned = false;
				CalcNextBurst();
			}
			_numBursts++;
		}
		else if(!_warned && _elapsedBurst >= _nextBurst-1.5f)
		{
			_warned = true;
			_droid.WarnAttack();
		}
	}

	private void CalcNextBurst()
	{
		_nextBurst = Random.Range(2f,3.5f);
	}
}

/// <summary>
/// Walks the droid back toward the X that horizontalStayMovement holds. It keeps the front arm
/// raised 4 units above the droid and fires the mortar, first after 2 s, then every 1 to 1.5 s.
/// </summary>
public class EnemyBossDroidBack : StateMachineBehaviour 
{
	private EnemyBossDroid _droid;
	private float _targetX;
	private float _elapsedBurst;
	private float _nextBurst;

	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) 
	{
		_droid = animator.GetComponent<EnemyBossDroid>();
		_targetX = _droid.horizontalStayMovement.movementX;
		_droid.transform.rotation = Quaternion.identity;
		_droid.skeletonAnimation.loop = true;
		_droid.skeletonAnimation.AnimationName = "walking";
		_elapsedBurst = 0f;
		_nextBurst = 2f;
	}

	public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) 
	{
		_droid.AimToPosition((Vector2)animator.transform.position + Vector2.up*4f,false);

		_elapsedBurst += Time.deltaTime;
		if(_elapsedBurst >= _nextBurst)
		{
			_droid.weaponSourceMortar.FireOneBurst(false);
			_elapsedBurst = 0f;
			CalcNextBurst();
		}

		Vector3 position = _droid.transform.position;
		// MoveTowards at 2.5 units per second cannot pass _targetX, so the comparison below is
		// reached from either side.
		position.x = Mathf.MoveTowards(position.x,_targetX,Time.deltaTime*2.5f);
		_droid.transform.position = position;
		if(position.x <= _targetX)
		{
			animator.SetTrigger("aim");
		}
	}

	private void CalcNextBurst()
	{
		_nextBurst = Random.Range(1f,1.5f);
	}
}

/// <summary>
/// Keeps aiming at the player until horizontalStayMovement reports IsMovedIn. It then disables that
/// component and sets "aim".
/// </summary>
public class EnemyBossDroidEntry : StateMachineBehaviour 
{
	private EnemyBossDroid _droid;

	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) 
	{
		_droid = animator.GetComponent<EnemyBossDroid>();
	}

	public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) 
	{
		_droid.AimToPosition(Mambo.GetPlayer().transform.position);
		if(_droid.horizontalStayMovement.IsMovedIn)
		{
			_droid.horizontalStayMovement.enabled = false;
			animator.SetTrigger("aim");
		}
	}
}

/// <summary>
/// Runs the jump in phases. The droid walks 2.5 units forward at 2 units per second, switches to
/// the non-looping jumping animation, and drifts back with the terrain. Bullet time starts when it
/// returns to its starting x. It launches 0.5 units behind that point, fires one downward burst
/// while rising slowly, and sets "back" once the front foot is near the ground.
/// </summary>
public class EnemyBossDroidJump : StateMachineBehaviour 
{
	private EnemyBossDroid _droid;
	private float _positionForwardTargetX;
	private float _positionJumpTargetX;
	private bool _movingForward;
	private bool _canBulletTime;
	private bool _canFire;
	private bool _onAir;
	private const float _gravity = 10f;

	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) 
	{
		_droid = animator.GetComponent<EnemyBossDroid>();
		_positionJumpTargetX = _droid.transform.position.x-0.5f;
		_positionForwardTargetX = _droid.transform.position.x+2.5f;
		_movingForward = true;
		_canBulletTime = true;
		_canFire = true;
		_onAir = false;
		_droid.WarnJump();
	}

	public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) 
	{
		if(_movingForward)
		{
			Vector3 position = _droid.transform.position;
			position.x = Mathf.MoveTowards(position.x,_positionForwardTargetX,Time.deltaTime*2f);
			_droid.transform.position = position;
			// Forward motion ends only when x reaches the target, since MoveTowards never
			// overshoots it.
			_movingForward = position.x < _positionForwardTargetX;
		}
		else
		{
			// The first frame after walking only starts the jumping animation. Launch logic waits
			// for later frames.
			if(!_droid.skeletonAnimation.AnimationName.Equals("jumping"))
			{
				_droid.skeletonAnimation.loop = false;
				_droid.skeletonAnimation.timeScale = 1f;
				_droid.skeletonAnimation.AnimationName = "jumping";
			}
			else if(_onAir)
			{
				if(_droid.droidRigidBody2D.velocity.y > 0f)
				{
					if(_droid.droidRigidBody2D.velocity.y < 2.5f && _canFire)
					{
						// Aims straight down for this burst only. Update reassigns the aim vector
						// from the hand rotation on the next frame.
						_droid.weaponSourceMachineGun.autoTargetVector = Vector2.down;
						_droid.weaponSourceMachineGun.FireOneBurst(false);
						_canFire = false;
					}
				}
				// Landing is only tested once the upward speed has dropped to 1 or less, which
				// keeps the launch frame from counting as a landing.
				if(_droid.droidRigidBody2D.velocity.y <= 1f)
				{
					if(Mathf.Abs(_droid.footFrontNode.position.y - Terrain2D.GetTerrain2D().GetHeight(_droid.footFrontNode.position.x)) < 0.5f)
					{
						animator.SetTrigger("back");
					}
				}
			}
			else
			{
				if(!GameManager.instance.IsBulletTimeEnabled() && _canBulletTime)
				{
					if(_droid.transform.position.x <= _positionJumpTargetX+0.5f)
					{
						GameManager.instance.EnableBulletTime(1.5f,true);
						_canBulletTime = false;
					}
				}

				if(_droid.transform.position.x <= _positionJumpTargetX)
				{
					Instantiate(SfxManager.instance.compositeTerrainExplosionDustBig,_droid.transform.position,Quaternion.identity);
					_droid.droidRigidBody2D.velocity = CalcJumpLinearVelocity();
					_onAir = true;
				}
				else
				{
					Vector3 position = _droid.transform.position;
					position.x -= Terrain2D.GetTerrain2D().terrainSpeed*Time.deltaTime;
					_droid.transform.position = position;
				}
			}
		}
	}

	/// <summary>
	/// Aims for an apex at height 11, halfway between the droid's x and twice the camera's
	/// orthographic width plus 2. It uses the rigidbody's real gravity, so the physics arc peaks
	/// there. Time to apex is t = sqrt(2h/g), giving vx = dx/t and vy = g*t. For example, from
	/// (0,1) to target x 20, the middle is (10,11) and the vector is (10,10). With g 9.81, t ≈
	/// 1.43, so the velocity ≈ (7.0, 14.0).
	/// </summary>
	private Vector2 CalcJumpLinearVelocity()
	{
		Vector2 target = new Vector2(GameCamera.instance.GetCamera().GetOrtographicSizeWidth()*2f+2f,_droid.transform.position.y);
		Vector2 middle = new Vector2((_droid.transform.position.x+target.x)*0.5f,11f);
		Vector2 vector = middle - (Vector2)_droid.transform.position;
		float gravity = -Physics2D.gravity.y*_droid.droidRigidBody2D.gravityScale;
		float time = Mathf.Sqrt(2f*vector.y/gravity);
		return new Vector2(vector.x / time, time * gravity);
	}
}

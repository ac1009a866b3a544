/*
 * Runs the killer whale boss. Update makes it targetable only while the top of its gun collider is
 * above the water line. Its Animator states tween it up from the submerged offset to just below
 * the water and back, fire a burst, and wait out warnings. They also throw it along a ballistic
 * arc across the camera with bullet time near the top, and spawn parachutists by distance
 * travelled. Each state sets its own "Finished" trigger when done.
 */
using UnityEngine;
using DG.Tweening;

public class EnemyBossKillerWhale : Enemy {

	public EnemyWeaponSource weaponSource;
	public Collider2D gunCollider;
	public SpriteRenderer headSpriteRenderer;
	public Sprite [] headSprites;
	public AudioClip audioClipRoar;

	[Header("Boss Killer Whale")]
	public static float emergeWaterOffset = -0.4f;
	public static float inmmerseOffset = -4f;

	void Awake () 
	{
		// Starts at (0,-10) and untargetable until Update compares the gun with the water.
		transform.position = new Vector3(0f,-10f,0f);
		canBeTargeted = false;
	}

	void Update()
	{
		canBeTargeted = gunCollider.bounds.max.y > Water2D.GetWater2D().waterHeight;
	}

	protected override void OnDestroy()
	{
		// Skips the bullet-time stop when no GameManager instance exists.
		if(GameManager.instance != null)
			GameManager.instance.StopBulletTime();
		base.OnDestroy();
	}
}

public class EnemyBossKillerWhaleEmerge : StateMachineBehaviour 
{
	private EnemyBossKillerWhale _whale;
	private float _elapsed;

	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) 
	{
		_whale = animator.GetComponent<EnemyBossKillerWhale>();

		float x = GameCamera.instance.GetCenter().x;
		float y1 = Water2D.GetWater2D().waterHeight + EnemyBossKillerWhale.emergeWaterOffset;
		Vector2 outmmersePosition = new Vector2(x,EnemyBossKillerWhale.inmmerseOffset);
		Vector2 emergePosition = new Vector2(x,y1);

		_whale.transform.position = outmmersePosition;
		// The 2 s tween runs from the submerged offset up to 0.4 below the water, centred on the
		// camera.
		_whale.transform.DOMove(emergePosition,2f);

		_elapsed = 0f;
	}

	public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) 
	{
		_elapsed += Time.deltaTime;
		// Waits 3 s, which is one second longer than the rise tween.
		if(_elapsed >= 3f)
		{
			animator.SetTrigger("EmergeFinished");
		}
	}
}

public class EnemyBossKillerWhaleFire : StateMachineBehaviour 
{
	private EnemyBossKillerWhale _whale;
	private float _elapsed;

	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) 
	{
		_whale = animator.GetComponent<EnemyBossKillerWhale>();
		_elapsed = 0f;
		_whale.weaponSource.FireOneBurst(true);
	}

	public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) 
	{
		// The timer only runs once the burst is over, so the state lasts for the burst plus 2 s.
		if(!_whale.weaponSource.IsFiringBurst())
			_elapsed += Time.deltaTime;
		if(_elapsed >= 2f)
		{
			animator.SetTrigger("FireFinished");
		}
	}
}

public class EnemyBossKillerWhaleFireWarning : StateMachineBehaviour 
{

	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) 
	{
	}

	public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) 
	{
		// Finishes on its first update.
		animator.SetTrigger("FireWarningFinished");
	}
}

public class EnemyBossKillerWhaleInmmerse : StateMachineBehaviour 
{
	private EnemyBossKillerWhale _whale;
	private float _elapsed;

	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) 
	{
		_whale = animator.GetComponent<EnemyBossKillerWhale>();

		float x = GameCamera.instance.GetCenter().x;
		float y1 = Water2D.GetWater2D().waterHeight + EnemyBossKillerWhale.emergeWaterOffset;
		Vector2 outmmersePosition = new Vector2(x,EnemyBossKillerWhale.inmmerseOffset);
		Vector2 emergePosition = new Vector2(x,y1);

		_whale.transform.position = emergePosition;
		// The reverse of Emerge: from just below the water down to the submerged offset over 2 s,
		// matching the 2 s wait.
		_whale.transform.DOMove(outmmersePosition,2f);

		_elapsed = 0f;
	}

	public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) 
	{
		_elapsed += Time.deltaTime;
		if(_elapsed >= 2f)
		{
			animator.SetTrigger("InmmerseFinished");
		}
	}
}

public class EnemyBossKillerWhaleJump : StateMachineBehaviour 
{
	private EnemyBossKillerWhale _whale;
	private Vector2 _linearVelocity;
	private const float _gravity = 12f;
	private float _bulletTimeHeight;
	private float _topHeight;
	private float _bottomHeight;

	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) 
	{
		_whale = animator.GetComponent<EnemyBossKillerWhale>();

		// Source and target share the same y, so offsetX is 0 and the apex is always at y 10. For
		// example, from (1,-4), offsetY is 14, the bullet-time height is 9.3, and t = sqrt(28/12)
		// ≈ 1.53, so vy ≈ 18.3. If the width is 10, the target x is 19, the middle x is 10 and vx
		// ≈ 5.9.
		Vector2 source = new Vector2(1f,EnemyBossKillerWhale.inmmerseOffset);
		Vector2 target = new Vector2(GameCamera.instance.GetCamera().GetOrtographicSizeWidth()*2f-1f,EnemyBossKillerWhale.inmmerseOffset);
		float offsetX = Mathf.Min(0f,source.y-target.y);
		float offsetY = 10f-source.y;
		Vector2 middle = new Vector2((source.x+target.x+offsetX)*0.5f,source.y+offsetY);
		_topHeight = source.y+offsetY;
		_bottomHeight = target.y;
		_bulletTimeHeight = source.y + offsetY*0.95f;
		Vector2 vector = middle - source;
		// The fallback branch only matters for an apex at or below zero, which these offsets
		// cannot produce.
		if(middle.y > 0f)
		{
			float time = Mathf.Sqrt(2f*vector.y/_gravity);
			_linearVelocity = new Vector2(vector.x / time, time * _gravity);
		}
		else
		{
			float time = Mathf.Sqrt(-2f*vector.y/_gravity);
			_linearVelocity = new Vector2(vector.x / time, 0f);
		}

		_whale.transform.position = source;
		_whale.transform.rotation = Quaternion.Euler(new Vector3(0f,0f,-Vector2.right.Angle360(_linearVelocity.normalized)));
	}

	public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) 
	{
		// Integrates its own gravity of 12 by hand rather than using a rigidbody, matching the
		// launch calculation.
		_linearVelocity.y -= _gravity*Time.deltaTime;
		_whale.transform.position += (Vector3)_linearVelocity*Time.deltaTime;

		Vector2 direction = _linearVelocity.normalized;
		_whale.transform.rotation = Quaternion.Euler(new Vector3(0f,0f,-Vector2.right.Angle360(direction)));

		// Above 95% of the climb, bullet time and the roar start once. The head frame follows the
		// height: with 4 sprites, halfway between 9.3 and 10 gives index 2. The clamp keeps the
		// top height within range.
		if(_whale.transform.position.y > _bulletTimeHeight)
		{
			if(!GameManager.instance.IsBulletTimeEnabled())
			{
				GameManager.instance.EnableBulletTime(20f,false);
				AudioManager.instance.guiSource.PlayOneShot(_whale.audioClipRoar);
			}

			float ratio = Mathf.InverseLerp(_bulletTimeHeight,_topHeight,_whale.transform.position.y);
			int spriteIndex = Mathf.Clamp(Mathf.FloorToInt(ratio*_whale.headSprites.Length),0,_whale.headSprites.Length-1);
			_whale.headSpriteRenderer.sprite = _whale.headSprites[spriteIndex];
		}
		else
		{
			if(GameManager.instance.IsBulletTimeEnabled())
				GameManager.instance.StopBulletTime();
			_whale.headSpriteRenderer.sprite = _whale.headSprites[0];
		}

		// Ends only on the way down, once the whale drops below its starting depth.
		if(direction.y < 0f)
		{
			if(_whale.transform.position.y < _bottomHeight)
			{
				animator.SetTrigger("JumpFinished");
			}
		}
	}

	public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) 
	{
		// Resets rotation and bullet time however the state is left.
		_whale.transform.rotation = Quaternion.identity;
		GameManager.instance.StopBulletTime();
	}
}

public class EnemyBossKillerWhaleJumpWarning : StateMachineBehaviour 
{
	private float _elapsed;
	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) 
	{
		_elapsed = 0f;
	}

	public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) 
	{
		_elapsed += Time.deltaTime;
		if(_elapsed > 3f)
		{
			animator.SetTrigger("JumpWarningFinished");
		}
	}
}

public class EnemyBossKillerWhaleParachutist : StateMachineBehaviour 
{
	private int _numSpawnedParachutists;
	private const float _rateDistance = 3f;
	private float _lastSpawnDistance;

	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) 
	{
		_numSpawnedParachutists = 0;
	}

	public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) 
	{
		float distance = Terrain2D.GetTerrain2D().distance;
		// Spawns one parachutist each time the terrain distance moves more than 3 past the last
		// spawn. _lastSpawnDistance is kept between entries.
		if(distance - _lastSpawnDistance > _rateDistance)
		{
			_lastSpawnDistance = distance;
			EnemyManager.instance.InstantiateEnemy(Enemy.Type.ParachutistBasic);
			_numSpawnedParachutists++;
		}
		if(_numSpawnedParachutists >= 5)
		{
			animator.SetTrigger("ParachutistFinished");
		}
	}
}

/*
 * Horse ridden by the player. A looping DOTween local jump bobs the player's body, and while the
 * terrain collider reports the floor, each Update ties bob speed, dust alpha, footstep pitch and
 * horse animation speed to the vehicle's screen position. In the air the bob pauses, the dust
 * hides and the footsteps stop. Hits subtract gun fire power from the health bar, which the base
 * health poll then picks up.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class MamboVehicleHorse : MamboVehicle {

	[Header("Vehicle horse")]
	public HealthBar healthBar;
	public float acceleration = 0.2f;
	public float decceleration = 0.5f;
	public float jumpVelocityY = 12f;
	public Horse horse;
	public Animator animator;
	public MamboTrunkAnimator trunkAnimator;
	
	public SpriteRenderer runningDust1;
	public SpriteRenderer runningDust2;

	public bool onFloor {
		get {
			return _onFloor;
		}
	}
	private bool _onFloor = false;

	[Header("Physics")]
	public Collider2D gunCollider;
	public MamboTerrainCollider terrainCollider;

	[Header("Audio")]
	public AudioSource audioSourceFootSteps;
	public List<AudioClip> audioClipsJump = new List<AudioClip>();
	public List<AudioClip> audioClipsNeigh = new List<AudioClip>();
	public List<AudioClip> audioClipsHit = new List<AudioClip>();

	private Sequence _bodyJogSequence;

	protected override void Awake () {
		base.Awake();

		// Built once: a single 0.05-high hop every 0.625 s, looped forever by -1; player must
		// already be assigned when Awake runs.
		_bodyJogSequence = player.body.transform.DOLocalJump(new Vector3(0f, 0f, 0f), 0.05f, 1, 0.625f, false).SetLoops(-1);
	}

	protected override void OnEnable () {
		base.OnEnable();
		// On re-enable it restarts from the beginning only if it is not already playing.
		if (_bodyJogSequence.IsPlaying() == false) {
			_bodyJogSequence.Restart(true);
		}
	}

	protected override void OnDisable () {
		if (_bodyJogSequence.IsPlaying()) {
			_bodyJogSequence.Pause();
		}
		base.OnDisable();
	}

	protected override void Update () {
		base.Update();

		_onFloor = terrainCollider.onFloor;

		if (_onFloor) {
			if (_bodyJogSequence.IsPlaying() == false) {
				_bodyJogSequence.Play();
			}

			float playerPositionFactor = transform.position.x / (CameraExtension.GetOrtographicSizeWidth(Camera.main) * 2f);
			// Ranges from 0.75 at the left edge to 1.5 at full width; a fraction of 0.5 gives
			// 1.125.
			float bodyJogSequenceSpeed = 0.75f + (playerPositionFactor * 0.75f);
			_bodyJogSequence.timeScale = bodyJogSequenceSpeed;

			runningDust1.enabled = true;
			runningDust2.enabled = true;
			// Example: a fraction of 0.5 gives an alpha of 1.0; the added fraction is capped at
			// 0.8.
			float dustAlpha = 0.5f + Mathf.Min(0.8f, (transform.position.x / (CameraExtension.GetOrtographicSizeWidth(Camera.main) * 2f)));
			Color color = runningDust1.color;
			color.a = dustAlpha;
			runningDust1.color = color;
			runningDust2.color = color;

			if (audioSourceFootSteps.isPlaying == false) {
				audioSourceFootSteps.Play();
			}
			// Pitch never drops below 0.8; a speed of 1.125 gives 0.9.
			audioSourceFootSteps.pitch = Mathf.Max(0.8f, bodyJogSequenceSpeed * 0.8f);

			horse.animationSpeed = bodyJogSequenceSpeed;
		} else {
			_bodyJogSequence.Pause();

			runningDust1.enabled = false;
			runningDust2.enabled = false;

			audioSourceFootSteps.Stop();
		}
	}

	public override HealthBar GetHealthBar () {
		return healthBar;
	}

	public override Magazine GetMagazine () {
		return player.body.magazine;
	}

	public override GrenadeSlot GetGrenadeSlot () {
		return player.body.grenadeSlot;
	}

	public override void DidHit (Gun gun) {
		AudioManager.PlayOneShotRandom(audioClipsHit);
		// The base health coroutine notices this change on its next check, refreshes the bars and
		// handles reaching zero.
		healthBar.health -= gun.firePower;
		player.HitTint();
		GameManager.instance.EnableBulletTime(0.1f, false);
		GameCamera.instance.SmallShake();
	}

	protected override void Die () {
		// Running out of health on the start vehicle leads to the out-of-energy sequence rather
		// than an immediate death.
		DieByOutOfEnergy();
	}
}

/*
 * Turns grenade and reload requests from button and squadron-cleared events into Animator bool
 * flags. A request is retried each frame, firing as soon as the player and animator allow it, and
 * is dropped after 0.2 s of game time. A pending grenade request takes priority and holds back any
 * reload request.
 */
using UnityEngine;
using UnityEngine.Events;

public class MamboTrunkAnimator : MonoBehaviour {

	public Animator animator;

	private bool _scheduleGrenade = false;
	private float _elapsedGrenade = 0f;

	private bool _scheduleReload = false;
	private float _elapsedReload = 0f;

	/// <summary>
	/// Listeners added here are removed in OnDisable, so a disabled animator ignores these events.
	/// </summary>
	private void OnEnable () {
		EventManager.instance.onGrenadeButtonClick.AddListener(AskThrowGrenade);
		EventManager.instance.onReloadButtonClick.AddListener(AskReload);
		EventManager.instance.onEnemySquadronCleared.AddListener(AskReload);
	}

	private void OnDisable () {
		EventManager.instance.onGrenadeButtonClick.RemoveListener(AskThrowGrenade);
		EventManager.instance.onReloadButtonClick.RemoveListener(AskReload);
		EventManager.instance.onEnemySquadronCleared.RemoveListener(AskReload);
	}

	public void PauseAnimator () {
		animator.SetBool("pause", true);
		// Updating by zero time applies the pause flag immediately instead of waiting for the next
		// animator tick.
		animator.Update(0f);
	}

	public void ResumeAnimator () {
		animator.SetBool("pause", false);
	}

	private bool CanThrowGrenade () {
		return Mambo.GetPlayer().canAdquireShootingTargets && animator.GetBool("pause") == false && animator.GetBool("throwingGrenade") == false;
	}

	private bool CanReload () {
		MamboBody body = Mambo.GetPlayer().body;
		WeaponData weaponData = body.weaponData;
		Magazine magazine = body.magazine;
		// Reload is allowed only if the weapon permits it, the magazine is not full, and the
		// animator is neither paused nor already reloading.
		return weaponData.canBeReloaded && magazine.numBullets < magazine.maxBullets && animator.GetBool("pause") == false && animator.GetBool("reload") == false;
	}

	private void ThrowGrenade () {
		animator.SetBool("throwGrenade", true);
		_scheduleGrenade = false;
	}

	private void Reload () {
		animator.SetBool("reload", true);
		_scheduleReload = false;
	}

	public void AskThrowGrenade () {
		_scheduleGrenade = true;
		_elapsedGrenade = 0f;
	}

	public void AskReload () {
		_scheduleReload = true;
		_elapsedReload = 0f;
	}

	private void Update () {
		if (_scheduleGrenade) {
			if (CanThrowGrenade()) {
				ThrowGrenade();
			} else {
				_elapsedGrenade += Time.deltaTime;
				// Example: at 60 fps a blocked request is retried for about 12 frames (12 × 1/60 =
				// 0.2 s) and then dropped; a new Ask call resets the timer and restarts the
				// window.
				if (_elapsedGrenade >= 0.2f) {
					_scheduleGrenade = false;
				}
			}
		} else {
			// Only reached when no grenade request is pending.
			if (_scheduleReload) {
				if (CanReload()) {
					Reload();
				} else {
					_elapsedReload += Time.deltaTime;
					if (_elapsedReload >= 0.2f) {
						_scheduleReload = false;
					}
				}
			}
		}
	}
}

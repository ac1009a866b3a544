// The player's weapons as the game's assets hold them, and the upper body's animator controller.
using System;
using UnityEngine;

/// <summary>
/// What the level's player fires: the weapons' data (automatic fire, turn speed, dispersion, the
/// shot, the burst and the fire sound), and the trunk's controller that stands, aims and fires,
/// reloads, pumps and throws grenades.
/// </summary>
public static class LevelPlayer
{
	/// <summary>Every weapon fires, by itself, shots that fly 30 units a second; the basic rifle is automatic, the veteran one semi-automatic.</summary>
	public static void SetUpWeapons(InventoryData inv)
	{
		Transform shot = GameScene.CreateGunPrefab("WeaponShot", 0.1f);
		shot.gameObject.AddComponent<SpriteRenderer>().sprite = GameScene.BlankSprite();
		shot.GetComponent<Gun>().speed = 30f;
		Transform burst = Engine.CreatePrefab("WeaponBurst").transform;
		AudioClip fire = GameScene.BlankClip("Blank");
		foreach (WeaponData weapon in inv.weapons)
		{
			weapon.fireAction = WeaponData.FireAction.Automatic;
			weapon.rotationSpeed = 720f;
			weapon.fireAngleDispersion = 4f;
			weapon.gun = shot;
			weapon.burst = burst;
			weapon.audioClipOnFire = fire;
		}
		// The veteran rifle fires one shot a pull.
		inv.weapons[1].fireAction = WeaponData.FireAction.Semiautomatic;
	}

	/// <summary>
	/// The trunk's states: it stands (the default), pulls the weapon out when a target is in
	/// range, aims and fires, and puts it back; it reloads from standing or aiming (one cartridge
	/// at a time through the pick state, for one-by-one weapons), pumps after a pump-action shot,
	/// throws grenades, and waits while paused.
	/// </summary>
	public static RuntimeAnimatorController CreateTrunkController()
	{
		RuntimeAnimatorController graph = new RuntimeAnimatorController();
		foreach (Type state in new[] { typeof(MamboStateTrunkStand), typeof(MamboStateTrunkWait), typeof(MamboStateTrunkThrowGrenadeBegin),
			typeof(MamboStateTrunkThrowGrenadeEnd), typeof(MamboStateTrunkPullOut), typeof(MamboStateTrunkAim), typeof(MamboStateTrunkPutBack),
			typeof(MamboStateTrunkPumpBegin), typeof(MamboStateTrunkReloadPump), typeof(MamboStateTrunkReloadBegin),
			typeof(MamboStateTrunkReloadPut), typeof(MamboStateTrunkReloadPick), typeof(MamboStateTrunkReloadEnd) })
		{
			graph.AddState(state.Name.Substring("MamboStateTrunk".Length), state);
		}
		graph.AddBool(RuntimeAnimatorController.ANY_STATE, "pause", true, "Wait");
		graph.AddBool("Wait", "pause", false, "Stand");
		foreach (string from in new[] { "Stand", "Aim" })
		{
			graph.AddBool(from, "throwGrenade", true, "ThrowGrenadeBegin");
			graph.AddBool(from, "reload", true, "ReloadBegin");
		}
		graph.AddBool("Stand", "aimTargets", true, "PullOut");
		graph.AddBool("Aim", "pump", true, "PumpBegin");
		graph.AddBool("Aim", "aimTargets", false, "PutBack");
		graph.AddBool("ReloadPut", "putAnotherOne", true, "ReloadPick");
		// Where each state goes once its clip has played.
		string[] ends = { "ThrowGrenadeBegin", "ThrowGrenadeEnd", "ThrowGrenadeEnd", "Stand", "PullOut", "Aim", "PutBack", "Stand",
			"PumpBegin", "ReloadPump", "ReloadPump", "Aim", "ReloadBegin", "ReloadPut", "ReloadPut", "ReloadEnd", "ReloadPick", "ReloadPut",
			"ReloadEnd", "Stand" };
		for (int i = 0; i < ends.Length; i += 2)
		{
			graph.AddTrigger(ends[i], "animationEnd", ends[i + 1]);
		}
		return graph;
	}
}

/*
 * Drives a character sprite built from three layers, trunk, legs and bandana, where each layer can
 * be backed by several SpriteAnimationManager instances. Callers register managers with the Add
 * methods and then call InitAnimations, which loads each manager's atlas and registers named clips
 * on it. The play methods then start a clip by name on every manager of one or more layers.
 * Whole-body clips such as rolling, dying, parachuting and victory are registered on all three
 * layers, while the other clips go only to their own layer. A global speed is pushed to every
 * manager, and the legs can be given a separate speed.
 */
using System.Collections.Generic;
using UnityEngine;

public class MamboAnimationHelper : MonoBehaviour
{

	public const float runAnimationLoopDuration = 0.4f;

	/// <summary>
	/// Nominal lengths of the one-by-one reload clips, equal to frame count times frame delay in
	/// InitAnimations; for example, ReloadOneByOneBegin uses frames 1 to 5 at 0.04 s each, which
	/// gives 0.2 s.
	/// </summary>
	public const float reloadOneByOneBeginAnimationDuration = 0.2f;
	public const float reloadOneByOnePutAnimationDuration = 0.1f;
	public const float reloadOneByOnePickAnimationDuration = 0.06f;
	public const float reloadOneByOneEndAnimationDuration = 0.16f;
	public const float reloadOneByOnePumpAnimationDuration = 0.5f;

	/// <summary>
	/// Unlike the constants above, these feed InitAnimations directly: each is divided by a frame
	/// count to get the frame delay, so ReloadBegin gets 0.3 / 5 = 0.06 s per frame over frames 1
	/// to 5.
	/// </summary>
	public const float reloadBeginAnimationDuration = 0.3f;
	public const float reloadPutAnimationDuration = 0.2f;
	public const float reloadEndAnimationDuration = 0.5f;

	/// <summary>
	/// PumpEnd runs frames 12 to 21, which is 10 frames at 0.3 / 10 = 0.03 s each; PumpBegin runs 4
	/// frames, 20 down to 17, at 0.12 / 4 = 0.03 s each.
	/// </summary>
	public const float pumpBeginAnimationDuration = 0.12f;
	public const float pumpEndAnimationDuration = 0.3f;

	/// <summary>
	/// Last value given to SetGlobalAnimationSpeed, also returned by GetLegsAnimationSpeed when no
	/// legs manager is registered.
	/// </summary>
	private float _speed = 1.0f;

	/// <summary>
	/// Every play, stop and speed call walks the whole list for its layer, so all managers of a
	/// layer are driven in step.
	/// </summary>
	private List<MamboSpriteManager> _trunkSprites = new List<MamboSpriteManager>();
	private List<MamboSpriteManager> _legsSprites = new List<MamboSpriteManager>();
	private List<MamboSpriteManager> _bandanaSprites = new List<MamboSpriteManager>();

	/// <summary>
	/// Clip template shared by all managers of a layer; the part-specific frame name is only built
	/// in GetData.
	/// </summary>
	private class MamboAnimation
	{
		public string animationName;
		public string spriteNamePrefix;
		public int from;
		public int to;
		public float frameDelay;
		public bool pyramid;

		public MamboAnimation(string animName, string spriteName, int animFrom, int animTo, float animFrameDelay, bool animPyramid)
		{
			animationName = animName;
			spriteNamePrefix = spriteName;
			from = animFrom;
			to = animTo;
			pyramid = animPyramid;
			frameDelay = animFrameDelay;
		}

		public SpriteAnimationData GetData(string partName)
		{
			// The frame name is the part's sprite name followed by the clip's prefix, so a part
			// named "A" with prefix "Rolling" gives "ARolling" with frames from..to.
			return new SpriteAnimationData(partName + spriteNamePrefix, from, to, frameDelay, pyramid, "00");
        }
	}

	/// <summary>
	/// Pairs a manager with the sprite name used both for its atlas path and as its frame name
	/// prefix.
	/// </summary>
	private class MamboSpriteManager
	{
		public string spriteName;
		public SpriteAnimationManager spriteAnimationManager;

		public MamboSpriteManager(string spriteName, SpriteAnimationManager spriteAnimationManager)
		{
			this.spriteName = spriteName;
			this.spriteAnimationManager = spriteAnimationManager;
		}
	}

	/// <summary>
	/// Registration only appends, so duplicates are kept, and clips exist on the new manager only
	/// after InitAnimations runs.
	/// </summary>
	public void AddTrunk(string spriteName, SpriteAnimationManager manager)
	{
		_trunkSprites.Add(new MamboSpriteManager(spriteName, manager));
	}

	public void AddLegs(string spriteName, SpriteAnimationManager manager)
	{
		_legsSprites.Add(new MamboSpriteManager(spriteName, manager));
	}

	public void AddBandana(string spriteName, SpriteAnimationManager manager)
	{
		_bandanaSprites.Add(new MamboSpriteManager(spriteName, manager));
	}

	/// <summary>
	/// Only drops the references; the managers keep whatever atlas and clips they already hold.
	/// </summary>
	public void ClearAll()
	{
		_trunkSprites.Clear();
		_legsSprites.Clear();
		_bandanaSprites.Clear();
	}

	/// <summary>
	/// Must run after all Add calls; each call clears every registered manager and builds its clips
	/// again from scratch.
	/// </summary>
	public void InitAnimations()
	{
		foreach (var m in _trunkSprites)
		{
			m.spriteAnimationManager.ClearAnimations();
			// The atlas path is "Sprites/" plus the manager's sprite name, loaded before any clip
			// that refers to its frames is added.
			m.spriteAnimationManager.LoadAtlas("Sprites/" + m.spriteName);
		}

		foreach (var m in _legsSprites)
		{
			m.spriteAnimationManager.ClearAnimations();
			m.spriteAnimationManager.LoadAtlas("Sprites/" + m.spriteName);
		}

		foreach (var m in _bandanaSprites)
		{
			m.spriteAnimationManager.ClearAnimations();
			m.spriteAnimationManager.LoadAtlas("Sprites/" + m.spriteName);
        }

		var animationsExtreme = new List<MamboAnimation>();
		var animationsTrunk = new List<MamboAnimation>();
		var animationsLegs = new List<MamboAnimation>();
		var animationsBandana = new List<MamboAnimation>();

		animationsExtreme.Add(new MamboAnimation("Roll", "Rolling", 1, 10, 0.05f, false));
		animationsExtreme.Add(new MamboAnimation("RollReborn1", "Rolling", 3, 6, 0.05f, false));
		animationsExtreme.Add(new MamboAnimation("RollReborn2", "Rolling", 7, 10, 0.05f, false));

		animationsExtreme.Add(new MamboAnimation("Explosion", "Dying", 1, 6, 0.06f, false));
		animationsExtreme.Add(new MamboAnimation("Die", "Died", 1, 1, 1.0f, false));

		animationsExtreme.Add(new MamboAnimation("Parachute", "Parachuting", 1, 3, 0.1f, true));

		animationsExtreme.Add(new MamboAnimation("Victory", "Victory", 1, 7, 0.1f, false));

		animationsTrunk.Add(new MamboAnimation("Run", "Idle", 1, 6, 0.05f, true));
		animationsTrunk.Add(new MamboAnimation("RunRide", "Moto", 1, 1, 1.0f, false));
		animationsTrunk.Add(new MamboAnimation("Jump", "Jumping", 1, 5, 0.05f, true));
		animationsTrunk.Add(new MamboAnimation("PullOut", "PullOut", 1, 2, 0.035f, false));
		animationsTrunk.Add(new MamboAnimation("PullOutRide", "Moto", 1, 11, 0.035f, false));
		// PutBack and PutBackRide play the PullOut and PullOutRide frames in reverse order, from 2
		// to 1 and from 11 to 1.
		animationsTrunk.Add(new MamboAnimation("PutBack", "PullOut", 2, 1, 0.035f, false));
		animationsTrunk.Add(new MamboAnimation("PutBackRide", "Moto", 11, 1, 0.035f, false));
		animationsTrunk.Add(new MamboAnimation("ThrowGrenadeBegin", "Grenade", 1, 6, 0.03f, false));
		animationsTrunk.Add(new MamboAnimation("ThrowGrenadeEnd", "Grenade", 7, 9, 0.03f, false));


		animationsTrunk.Add(new MamboAnimation("ReloadOneByOneBegin", "ReloadingOneByOne", 1, 5, 0.04f, false)); // 0.2 s.
		animationsTrunk.Add(new MamboAnimation("ReloadOneByOnePut", "ReloadingOneByOne", 6, 10, 0.02f, false)); // 0.1 s.
		animationsTrunk.Add(new MamboAnimation("ReloadOneByOnePick", "ReloadingOneByOne", 22, 24, 0.02f, false)); // 0.06 s.
		animationsTrunk.Add(new MamboAnimation("ReloadOneByOneEnd", "ReloadingOneByOne", 18, 21, 0.04f, false)); // 0.16 s.
		animationsTrunk.Add(new MamboAnimation("ReloadOneByOnePump", "ReloadingOneByOne", 11, 18, 1.0f/16.0f, false)); // 0.5 s.

		animationsTrunk.Add(new MamboAnimation("ReloadBegin", "Reloading", 1, 5, reloadBeginAnimationDuration/5, false));
		animationsTrunk.Add(new MamboAnimation("ReloadPut", "Reloading", 6, 8, reloadPutAnimationDuration / 3, false));
		animationsTrunk.Add(new MamboAnimation("ReloadEnd", "Reloading", 9, 19, reloadEndAnimationDuration/10, false));

		animationsTrunk.Add(new MamboAnimation("PumpBegin", "ReloadingOneByOne", 20, 17, pumpBeginAnimationDuration / 4, false));
		animationsTrunk.Add(new MamboAnimation("PumpEnd", "ReloadingOneByOne", 12, 21, pumpEndAnimationDuration / 10, false));

		// Aim sweeps all 33 aiming frames as one clip, while the loop below adds a one-frame clip
		// for each pose.
		animationsTrunk.Add(new MamboAnimation("Aim", "Aiming", 1, 33, 0.05f, false));
		for (var f = 1; f <= 33; f++)
		{
			// Named Aim01 to Aim33 with the "00" format; Aim builds the same names, so both
			// formats must stay the same.
			animationsTrunk.Add(new MamboAnimation("Aim" + f.ToString("00"), "Aiming", f, f, 1.0f, false));
		}

		animationsLegs.Add(new MamboAnimation("Run", "Running", 1, 8, 0.05f, false));
		animationsLegs.Add(new MamboAnimation("Jump", "Jumping", 1, 1, 1.0f, false));
		animationsLegs.Add(new MamboAnimation("Ride", "Moto", 1, 1, 1.0f, false));

		animationsBandana.Add(new MamboAnimation("Run", "Running", 1, 9, 0.03f, true));

		// Whole-body clips go to every manager in all three layers, so the play methods for them
		// can call each layer by the same name.
		foreach (var wa in animationsExtreme)
		{
			foreach (var m in _trunkSprites)
			{
				m.spriteAnimationManager.AddAnimation(wa.GetData(m.spriteName), wa.animationName);
			}

			foreach (var m in _legsSprites)
			{
				m.spriteAnimationManager.AddAnimation(wa.GetData(m.spriteName), wa.animationName);
			}

			foreach (var m in _bandanaSprites)
			{
				m.spriteAnimationManager.AddAnimation(wa.GetData(m.spriteName), wa.animationName);
			}
		}

		foreach (var wa in animationsTrunk)
		{
			foreach (var m in _trunkSprites)
			{
				m.spriteAnimationManager.AddAnimation(wa.GetData(m.spriteName), wa.animationName);
			}
		}

		foreach (var wa in animationsLegs)
		{
			foreach (var m in _legsSprites)
			{
				m.spriteAnimationManager.AddAnimation(wa.GetData(m.spriteName), wa.animationName);
			}
		}

		foreach (var wa in animationsBandana)
		{
			foreach (var m in _bandanaSprites)
			{
				m.spriteAnimationManager.AddAnimation(wa.GetData(m.spriteName), wa.animationName);
            }
        }
	}

	/// <summary>
	/// Maps an angle in degrees to an aiming frame from 1 to 33. The 5.5 offset shifts the band
	/// edges: 0 becomes 5.5, giving frame 1; 90 becomes 95.5, giving 9 + 0 = frame 9; 174 becomes
	/// 179.5, giving 9 + 8 = frame 17; 354 becomes 359.5, giving 18 + 15 = frame 33. The upper half
	/// uses 11.25° bands, and the band from 90 to 180 uses 10° bands.
	/// </summary>
	public int getAimNumFrame(float angle)
	{
		angle += 5.5f;
		// C# % keeps the sign of the dividend, so for -100 the result is -94.5; adding 360 below
		// gives 265.5, which maps to frame 25.
		angle %= 360;
		if (angle < 0f)
		{
			angle += 360;
		}
		int aimNumFrame;
		if (angle >= 180f)
			aimNumFrame = 18 + Mathf.FloorToInt((angle - 180f) / 11.25f);
		else if (angle > 90f)
			aimNumFrame = 9 + Mathf.FloorToInt((angle - 90f) / 10f);
		else
			aimNumFrame = 1 + Mathf.FloorToInt(angle / 11.25f);
		// Keeps the result inside the registered range Aim01 to Aim33.
		return Mathf.Clamp(aimNumFrame, 1, 33);
	}

	public void Aim(float angle)
	{
        int aimNumFrame = getAimNumFrame(angle);
		string animationID = "Aim" + aimNumFrame.ToString("00");
		// Plays the single pose without looping, so the trunk holds that frame until another clip
		// starts.
		PlayAnimationTrunk(animationID, false);
	}

	public void StopAnimationTrunk()
	{
		for (var i = 0; i < _trunkSprites.Count; i++)
		{
			_trunkSprites[i].spriteAnimationManager.StopAnimation();
		}
	}

	/// <summary>
	/// Returns the value from the last manager's PlayAnimation call, or 0 when the trunk layer is
	/// empty; the public wrappers pass this value on.
	/// </summary>
	float PlayAnimationTrunk(string name, bool loop, float speed = 1.0f)
	{
		var res = (float)(0.0);
		for (var i = 0; i < _trunkSprites.Count; i++)
		{
			res = _trunkSprites[i].spriteAnimationManager.PlayAnimation(name, loop, speed);
		}
		return res;
	}

	float PlayAnimationLegs(string name, bool loop, float speed = 1.0f)
	{
		var res = (float)(0.0);
		for (var i = 0; i < _legsSprites.Count; i++)
		{
			res = _legsSprites[i].spriteAnimationManager.PlayAnimation(name, loop, speed);
		}
		return res;
	}

	float PlayAnimationBandana(string name, bool loop, float speed = 1.0f)
	{
		var res = (float)(0.0);
		for (var i = 0; i < _bandanaSprites.Count; i++)
		{
			res = _bandanaSprites[i].spriteAnimationManager.PlayAnimation(name, loop, speed);
		}
		return res;
    }

	/// <summary>
	/// Legs and bandana are started first, and only the trunk's return value reaches the caller.
	/// </summary>
	public float PlayAnimationRoll()
	{
		PlayAnimationLegs("Roll", false);
		PlayAnimationBandana("Roll", false);
		return PlayAnimationTrunk("Roll", false);
	}

	public float PlayAnimationReborn1()
	{
		PlayAnimationLegs("RollReborn1", false);
		PlayAnimationBandana("RollReborn1", false);
		return PlayAnimationTrunk("RollReborn1", false);
	}

	public float PlayAnimationReborn2()
	{
		PlayAnimationLegs("RollReborn2", false);
		PlayAnimationBandana("RollReborn2", false);
		return PlayAnimationTrunk("RollReborn2", false);
	}

	public float PlayAnimationVictory()
	{
		PlayAnimationLegs("Victory", false);
		PlayAnimationBandana("Victory", false);
		return PlayAnimationTrunk("Victory", false);
	}

	/// <summary>
	/// Unlike the other whole-body clips, Explosion is started looping on all three layers.
	/// </summary>
	public float PlayAnimationExplosion()
	{
		PlayAnimationLegs("Explosion", true);
		PlayAnimationBandana("Explosion", true);
		return PlayAnimationTrunk("Explosion", true);
	}

	public float PlayAnimationDie()
	{
		PlayAnimationLegs("Die", false);
		PlayAnimationBandana("Die", false);
		return PlayAnimationTrunk("Die", false);
	}

	/// <summary>
	/// Starts only the legs and trunk, so the bandana keeps whatever clip it was playing.
	/// </summary>
	public float PlayAnimationParachute()
	{
		PlayAnimationLegs("Parachute", true);
		return PlayAnimationTrunk("Parachute", true);
	}

	public void PlayAnimationTrunkAim()
	{
		PlayAnimationTrunk("Aim", true);
	}

	public void PlayAnimationTrunkRun()
	{
		PlayAnimationTrunk("Run", true);
	}

	/// <summary>
	/// Also starts the bandana run, unless it is already the bandana's current clip.
	/// </summary>
	public void PlayAnimationTrunkRunRide()
	{
		PlayAnimationTrunk("RunRide", true);

		PlayAnimationBandanaRun();
	}

	public void PlayAnimationTrunkJump()
	{
		PlayAnimationTrunk("Jump", true);
	}

	public float PlayAnimationTrunkPullOut()
	{
		return PlayAnimationTrunk("PullOut", false);
	}

	public float PlayAnimationTrunkPullOutRide()
	{
		return PlayAnimationTrunk("PullOutRide", false);
	}

	public float PlayAnimationTrunkPutBack()
	{
		return PlayAnimationTrunk("PutBack", false);
	}

	public float PlayAnimationTrunkPutBackRide()
	{
		return PlayAnimationTrunk("PutBackRide", false);
	}

	public float PlayAnimationTrunkReloadBegin(float speed = 1.0f)
	{
		return PlayAnimationTrunk("ReloadBegin", false, speed);
	}

	public float PlayAnimationTrunkReloadPut(float speed = 1.0f)
	{
		return PlayAnimationTrunk("ReloadPut", false, speed);
	}

	public float PlayAnimationTrunkReloadEnd(float speed = 1.0f)
	{
		return PlayAnimationTrunk("ReloadEnd", false, speed);
	}

	public float PlayAnimationTrunkReloadOneByOneBegin(float speed = 1.0f)
	{
		return PlayAnimationTrunk("ReloadOneByOneBegin", false, speed);
    }

	public float PlayAnimationTrunkReloadOneByOnePut(float speed = 1.0f)
	{
		return PlayAnimationTrunk("ReloadOneByOnePut", false, speed);
	}
	public float PlayAnimationTrunkReloadOneByOnePick(float speed = 1.0f)
	{
		return PlayAnimationTrunk("ReloadOneByOnePick", false, speed);
	}

	public float PlayAnimationTrunkReloadOneByOneEnd(float speed = 1.0f)
	{
		return PlayAnimationTrunk("ReloadOneByOneEnd", false, speed);
	}

	public float PlayAnimationTrunkReloadOneByOnePump(float speed = 1.0f)
	{
		return PlayAnimationTrunk("ReloadOneByOnePump", false, speed);
	}

	public float PlayAnimationTrunkPumpBegin(float speed = 1.0f)
	{
		return PlayAnimationTrunk("PumpBegin", false, speed);
    }

	public float PlayAnimationTrunkPumpEnd(float speed = 1.0f)
	{
		return PlayAnimationTrunk("PumpEnd", false, speed);
	}

	public float PlayAnimationTrunkThrowGrenadeBegin()
	{
		return PlayAnimationTrunk("ThrowGrenadeBegin", false);
	}

	public float PlayAnimationTrunkThrowGrenadeEnd()
	{
		return PlayAnimationTrunk("ThrowGrenadeEnd", false);
	}

	public bool IsAnimationLegsRunPlaying()
	{
		if (_legsSprites.Count > 0)
		{
			return _legsSprites[0].spriteAnimationManager.GetCurrentAnimationName().Equals("Run");
		}
		return false;
	}

	public bool IsAnimationLegsJumpPlaying()
	{
		if (_legsSprites.Count > 0)
		{
			return _legsSprites[0].spriteAnimationManager.GetCurrentAnimationName().Equals("Jump");
		}
		return false;
	}

	public bool IsAnimationLegsRidePlaying()
	{
		if (_legsSprites.Count > 0)
		{
			return _legsSprites[0].spriteAnimationManager.GetCurrentAnimationName().Equals("Ride");
		}
		return false;
	}

	public bool IsAnimationBandanaRunPlaying()
	{
		if (_bandanaSprites.Count > 0)
		{
			return _bandanaSprites[0].spriteAnimationManager.GetCurrentAnimationName().Equals("Run");
		}
		return false;
	}

	/// <summary>
	/// While Run is current, PlayAnimation is not called again, so calling this every frame does
	/// not reissue the clip.
	/// </summary>
	public void PlayAnimationLegsRun()
	{
		if (!IsAnimationLegsRunPlaying())
		{
			PlayAnimationLegs("Run", true);
		}
	}

	public void PlayAnimationLegsJump()
	{
		if (!IsAnimationLegsJumpPlaying())
		{
			PlayAnimationLegs("Jump", true);
		}
	}

	public void PlayAnimationLegsRide()
	{
		if (!IsAnimationLegsRidePlaying())
		{
			PlayAnimationLegs("Ride", true);
		}
	}

	public void PlayAnimationBandanaRun()
	{
		if (!IsAnimationBandanaRunPlaying())
		{
			PlayAnimationBandana("Run", true);
		}
	}

	public float GetGlobalAnimationSpeed()
	{
		return _speed;
	}

	/// <summary>
	/// Sets each manager's speed field, which is separate from the per-call speed passed to
	/// PlayAnimation by the reload and pump methods.
	/// </summary>
	public void SetGlobalAnimationSpeed(float speed)
	{
		this._speed = speed;
		for (var i = 0; i < _trunkSprites.Count; i++)
		{
			_trunkSprites[i].spriteAnimationManager.speed = speed;
		}

		for (var i = 0; i < _legsSprites.Count; i++)
		{
			_legsSprites[i].spriteAnimationManager.speed = speed;
		}

		for (var i = 0; i < _bandanaSprites.Count; i++)
		{
			_bandanaSprites[i].spriteAnimationManager.speed = speed;
		}
	}

	/// <summary>
	/// May differ from the global speed after SetLegsAnimationSpeed, because it reads the first
	/// legs manager directly.
	/// </summary>
	public float GetLegsAnimationSpeed()
	{
		if (_legsSprites.Count > 0)
		{
			return _legsSprites[0].spriteAnimationManager.speed;
		}
		return _speed;
	}

	/// <summary>
	/// Leaves the global speed field untouched, so the next SetGlobalAnimationSpeed call overwrites
	/// this legs speed.
	/// </summary>
	public void SetLegsAnimationSpeed(float speed)
	{
		for (var i = 0; i < _legsSprites.Count; i++)
		{
			_legsSprites[i].spriteAnimationManager.speed = speed;
		}
	}
}

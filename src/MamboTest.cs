/*
 * Previews one animation on a sprite character built from separate layered parts. Each equipment
 * data field that is set gives its part a material and registers that part's
 * SpriteAnimationManager with the helper under the data's sprite name, and then the helper's
 * InitAnimations runs. Update watches the inspector-chosen animation and rebuilds everything when
 * it changes. ResetAnimation then restarts the PlayAnimation coroutine, which replays timed clips
 * in a loop and plays untimed ones a single time. The hidden data fields are filled by
 * MamboTestController and must be set before ResetAnimation runs.
 */
using UnityEngine;
using System.Collections;

public class MamboTest : MonoBehaviour {

	/// <summary>
	/// ResetAnimation fetches a SpriteRenderer and a SpriteAnimationManager from each of these
	/// parts, and ribbon is driven by the bandana data rather than data of its own.
	/// </summary>
	public SpriteAnimationManager head;
	public SpriteAnimationManager glasses;
	public SpriteAnimationManager trunkBody;
	public SpriteAnimationManager trunk;
	public SpriteAnimationManager armor;
	public SpriteAnimationManager bandana;
	public SpriteAnimationManager ribbon;
	public SpriteAnimationManager legs;
	public SpriteAnimationManager boots;
	public SpriteAnimationManager weapon;

	/// <summary>
	/// A null entry makes ResetAnimation skip that part entirely, leaving its renderer material as
	/// it was.
	/// </summary>
	[HideInInspector] public HeadData headData;
	[HideInInspector] public GlassesData glassesData;
	[HideInInspector] public TrunkData trunkBodyData;
	[HideInInspector] public TrunkData trunkData;
	[HideInInspector] public ArmorData armorData;
	[HideInInspector] public BandanaData bandanaData;
	[HideInInspector] public LegsData legsData;
	[HideInInspector] public BootsData bootsData;
	[HideInInspector] public WeaponData weaponData;
	[HideInInspector] public GrenadeData grenadeData;

	/// <summary>
	/// Looked up on the same GameObject in OnEnable, so ResetAnimation must not run before this
	/// component has been enabled.
	/// </summary>
	private MamboAnimationHelper _animationManager;

	/// <summary>
	/// Each value selects exactly one case in PlayAnimation.
	/// </summary>
	public enum AnimationTest {
		Run = 0,
		Jump = 1,
		Roll = 2,
		Victory = 3,
		Explosion = 4,
		Die = 5,
		Parachute = 6,
		PullOut = 7,
		PutBack = 8,
		ReloadBegin = 9,
		ReloadPut = 10,
		ReloadEnd = 11,
		Reload1By1Begin = 12,
		Reload1By1Put = 13,
		Reload1By1Pick = 14,
		Reload1By1End = 15,
		PumpBegin = 16,
		PumpEnd = 17,
		ThrowGrenadeBegin = 18,
		ThrowGrenadeEnd = 19,
		Aim = 20,
		RidePullOut = 21,
		RidePutBack = 22,
		RideRun = 23
	}

	/// <summary>
	/// Both fields default to Run, so the first Update does not rebuild unless the inspector value
	/// differs; the controller's ResetAnimation call covers the initial build.
	/// </summary>
	private AnimationTest _lastAnimToTest;
	public AnimationTest animToTest = AnimationTest.Run;

	private void OnEnable () {
		_animationManager = GetComponent<MamboAnimationHelper>();
	}

	private void Update () {
		// Storing the new value first means one inspector change triggers a single rebuild, not
		// one per frame.
		if (_lastAnimToTest != animToTest) {
			_lastAnimToTest = animToTest;
			ResetAnimation();
		}
	}

	public void ResetAnimation () {
		// Called first because every reset registers all the parts again below.
		_animationManager.ClearAll();


		// A new material is created on each reset and used for any part whose data has no material
		// of its own.
		Material defaultMaterial = new Material(Shader.Find("Sprites/Default"));

		if (headData != null) {
			head.GetComponent<SpriteRenderer>().material = (headData.spriteMaterial == null) ? defaultMaterial : headData.spriteMaterial;
			// Head, bandana, glasses, body, outfit, armor and weapon all register through
			// AddTrunk, legs and boots through AddLegs, and only the ribbon through AddBandana, in
			// the order of these blocks.
			_animationManager.AddTrunk(headData.spriteName, head.GetComponent<SpriteAnimationManager>());
		}

		if (bandanaData != null) {
			// The bandana material goes on both the bandana and ribbon renderers; the bandana
			// sprite joins the trunk group while the ribbon is registered on its own so it can
			// play the bandana run clip.
			bandana.GetComponent<SpriteRenderer>().material = (bandanaData.spriteMaterial == null) ? defaultMaterial : bandanaData.spriteMaterial;
			ribbon.GetComponent<SpriteRenderer>().material = (bandanaData.spriteMaterial == null) ? defaultMaterial : bandanaData.spriteMaterial;
			_animationManager.AddTrunk(bandanaData.spriteName, bandana.GetComponent<SpriteAnimationManager>());
			_animationManager.AddBandana(bandanaData.spriteName, ribbon.GetComponent<SpriteAnimationManager>());
		}

		if (glassesData != null) {
			glasses.GetComponent<SpriteRenderer>().material = (glassesData.spriteMaterial == null) ? defaultMaterial : glassesData.spriteMaterial;
			_animationManager.AddTrunk(glassesData.spriteName, glasses.GetComponent<SpriteAnimationManager>());
		}

		if (trunkBodyData != null) {
			trunkBody.GetComponent<SpriteRenderer>().material = (trunkBodyData.spriteMaterial == null) ? defaultMaterial : trunkBodyData.spriteMaterial;
			_animationManager.AddTrunk(trunkBodyData.spriteName, trunkBody.GetComponent<SpriteAnimationManager>());
		}

		if (trunkData != null) {
			trunk.GetComponent<SpriteRenderer>().material = (trunkData.spriteMaterial == null) ? defaultMaterial : trunkData.spriteMaterial;
			_animationManager.AddTrunk(trunkData.spriteName, trunk.GetComponent<SpriteAnimationManager>());
		}

		if (armorData != null) {
			armor.GetComponent<SpriteRenderer>().material = (armorData.spriteMaterial == null) ? defaultMaterial : armorData.spriteMaterial;
			_animationManager.AddTrunk(armorData.spriteName, armor.GetComponent<SpriteAnimationManager>());
		}

		if (weaponData != null) {
			weapon.GetComponent<SpriteRenderer>().material = (weaponData.spriteMaterial == null) ? defaultMaterial : weaponData.spriteMaterial;
			_animationManager.AddTrunk(weaponData.spriteName, weapon.GetComponent<SpriteAnimationManager>());
		}

		if (legsData != null) {
			legs.GetComponent<SpriteRenderer>().material = (legsData.spriteMaterial == null) ? defaultMaterial : legsData.spriteMaterial;
			_animationManager.AddLegs(legsData.spriteName, legs.GetComponent<SpriteAnimationManager>());
		}
		
		if (bootsData != null) {
			boots.GetComponent<SpriteRenderer>().material = (bootsData.spriteMaterial == null) ? defaultMaterial : bootsData.spriteMaterial;
			_animationManager.AddLegs(bootsData.spriteName, boots.GetComponent<SpriteAnimationManager>());
		}

		// Runs only after every present part has been registered.
		_animationManager.InitAnimations();

		// Stopping by name before starting keeps a single loop alive across resets; the string
		// form is needed because StopCoroutine(string) only finds coroutines started with
		// StartCoroutine(string).
		StopCoroutine("PlayAnimation");
		StartCoroutine("PlayAnimation");
	}

	/// <summary>
	/// Each pass plays the selected animation; timed cases return a duration and the loop waits
	/// that long before replaying, while cases that leave duration at zero exit after one pass.
	/// </summary>
	private IEnumerator PlayAnimation () {
		while (true) {
			float duration = 0f;

			switch (animToTest) {
				case AnimationTest.Run :
					_animationManager.PlayAnimationTrunkRun();
					_animationManager.PlayAnimationBandanaRun();
					_animationManager.PlayAnimationLegsRun();
					break;

				case AnimationTest.Jump :
					_animationManager.PlayAnimationTrunkJump();
					_animationManager.PlayAnimationLegsJump();
					break;

				case AnimationTest.Roll :
					// Full-body clips return their length in seconds, which drives the wait at the
					// end of the loop.
					duration = _animationManager.PlayAnimationRoll();
					break;

				case AnimationTest.Victory :
					duration = _animationManager.PlayAnimationVictory();
					break;

				case AnimationTest.Explosion :
					duration = _animationManager.PlayAnimationExplosion();
					break;

				case AnimationTest.Die :
					duration = _animationManager.PlayAnimationDie();
					break;

				case AnimationTest.Parachute :
					duration = _animationManager.PlayAnimationParachute();
					break;

				case AnimationTest.PullOut :
					duration = _animationManager.PlayAnimationTrunkPullOut();
					break;

				case AnimationTest.PutBack :
					duration = _animationManager.PlayAnimationTrunkPutBack();
					break;

				case AnimationTest.ReloadBegin :
					duration = _animationManager.PlayAnimationTrunkReloadBegin(1f);
					break;

				case AnimationTest.ReloadPut :
					duration = _animationManager.PlayAnimationTrunkReloadPut(1f);
					break;

				case AnimationTest.ReloadEnd :
					duration = _animationManager.PlayAnimationTrunkReloadEnd(1f);
					break;

				case AnimationTest.Reload1By1Begin :
					duration = _animationManager.PlayAnimationTrunkReloadOneByOneBegin(1f);
					break;

				case AnimationTest.Reload1By1Put :
					duration = _animationManager.PlayAnimationTrunkReloadOneByOnePut(1f);
					break;

				case AnimationTest.Reload1By1Pick :
					duration = _animationManager.PlayAnimationTrunkReloadOneByOnePick(1f);
					break;

				case AnimationTest.Reload1By1End :
					duration = _animationManager.PlayAnimationTrunkReloadOneByOneEnd(1f);
					break;

				case AnimationTest.PumpBegin :
					duration = _animationManager.PlayAnimationTrunkPumpBegin(1f);
					break;

				case AnimationTest.PumpEnd :
					duration = _animationManager.PlayAnimationTrunkPumpEnd(1f);
					break;

				case AnimationTest.ThrowGrenadeBegin :
					duration = _animationManager.PlayAnimationTrunkThrowGrenadeBegin();
					break;

				case AnimationTest.ThrowGrenadeEnd :
					duration = _animationManager.PlayAnimationTrunkThrowGrenadeEnd();
					break;

				case AnimationTest.Aim :
					_animationManager.PlayAnimationTrunkAim();
					break;

				case AnimationTest.RidePullOut :
					// In ride transitions only the trunk call supplies the duration; the legs ride
					// clip is started again on each pass alongside it.
					duration = _animationManager.PlayAnimationTrunkPullOutRide();
					_animationManager.PlayAnimationLegsRide();
					break;

				case AnimationTest.RidePutBack :
					duration = _animationManager.PlayAnimationTrunkPutBackRide();
					_animationManager.PlayAnimationLegsRide();
					break;

				case AnimationTest.RideRun :
					_animationManager.PlayAnimationTrunkRunRide();
					_animationManager.PlayAnimationLegsRide();
					break;
			}

			// Example: if PlayAnimationRoll returns 0.8, the loop waits 0.8 s of scaled time (so
			// the controller's timeScale slows it) and plays Roll again; Run leaves 0, so the
			// coroutine ends after starting it once.
			if (duration > 0f) {
				yield return new WaitForSeconds(duration);
			} else {
				break;
			}

		}
	}
}

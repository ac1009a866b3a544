/*
 * Runs one tutorial step. Enabling it lifts a target into a container once that target becomes
 * active, loops a pulsing scale tween on the animation target, makes the listed buttons
 * non-interactable while saving their state, and sets SaveGameManager.isTutorialActive. Disabling
 * it undoes each of these, then activates the next step and the hideOnDisable object. Other
 * scripts assign targetInFront, overrideTargetAnimation, buttonHideSender and disableButtons
 * before enabling this component, because OnEnable reads them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;
using DG.Tweening;

public class UITutorial : MonoBehaviour {

	public Transform targetInFront;
	public Transform targetContainer;
	public Text textPrompt;

	[Header("Animation")]
	public bool scaleAnimation = true;
	[ConditionalHide("scaleAnimation")] public Transform overrideTargetAnimation; // Optional override, uses targetInFront is not set
	/// <summary>
	/// Saved in OnEnable and written back in OnDisable once the pulse tween is killed.
	/// </summary>
	private Vector3 _targetAnimationOriginalScale;
	private bool _targetAnimationOriginalAnimatorEnabled;
	private Sequence _dotSequence;

	[Header("Button listener")]
	public bool hideOnButtonClick = false;
	[ConditionalHide("hideOnButtonClick")] public Button buttonHideSender;

	[Header("Navigation")]
	public Transform nextTutorialStep;

	[Header("Localization")]
	public bool useTextLocalization = false;
	[ConditionalHide("useTextLocalization")] public string textLocalizationKey = string.Empty;

	[Header("On Finish")]
	public Transform hideOnDisable; // Optional, activated in the OnDisable method

	public bool hideOnTargetParentHide = true;
	public bool worldPositionStays = true;

	public List<Button> disableButtons = new List<Button>();

	// Temporal, stuff to reset
	private Transform _targetInFrontParent;
	/// <summary>
	/// Matches disableButtons by index and holds each button's interactable value from before the
	/// step.
	/// </summary>
	private List<bool> _disableButtonsInteractable = new List<bool>();

	private void Start(){
		if(this.useTextLocalization){
			// Start runs once per object, so the prompt is not translated again on later enables.
			this.textPrompt.text = LanguageManager.Instance.GetTextValue (this.textLocalizationKey);
		}
	}

	private void OnEnable(){
		// Move target in front
		StartCoroutine (this.TargetInFrontCoroutine ());

		// Add listener to button click
		if (this.hideOnButtonClick && this.buttonHideSender != null) {
			// Removed in OnDisable under the same condition.
			this.buttonHideSender.onClick.AddListener (this.OnButtonHideSenderClick);
		}

		// Add sequence
		if (this.scaleAnimation) {
			if (this.overrideTargetAnimation == null) {
				// The fallback is written into the field itself, so it stays in place on later
				// enables.
				this.overrideTargetAnimation = this.targetInFront;
			}

			if (this.overrideTargetAnimation != null) {
				this._targetAnimationOriginalScale = this.overrideTargetAnimation.localScale;

				// Disable target animator
				Animator animator = this.overrideTargetAnimation.GetComponent<Animator> ();
				if (animator != null) {
					this._targetAnimationOriginalAnimatorEnabled = animator.enabled;
					// The original enabled state is saved so OnDisable can put it back, and the
					// tween alone drives the scale while the step is shown.
					animator.enabled = false;
				}

				// Scales to the absolute values 1.05 and then 1.0, 0.5 s each, and repeats forever
				// (-1 loops) until OnDisable kills it.
				this._dotSequence = DOTween.Sequence ()
					.Append (this.overrideTargetAnimation.DOScale (1.05f, 0.5f))
					.Append (this.overrideTargetAnimation.DOScale (1.0f, 0.5f)).SetLoops (-1);
			}
		}

		// Disable buttons
		this._disableButtonsInteractable.Clear ();
		// Every entry must be non-null here, or reading interactable throws.
		for (int i = 0; i < this.disableButtons.Count ; i++){
			this._disableButtonsInteractable.Add( this.disableButtons[i].interactable );
			this.disableButtons[i].interactable = false;
		}

		SaveGameManager.isTutorialActive = true;
	}

	IEnumerator TargetInFrontCoroutine(){
		if (this.targetInFront != null) {
			// Checked once per frame until the target is active in the hierarchy.
			while (!this.targetInFront.gameObject.activeInHierarchy) {
				yield return null;
			}

			// Wait a time to avoid conflicts with the panel animations
			yield return new WaitForSeconds (0.1f);

			// The parent is recorded just before reparenting, so OnDisable and Update act on it
			// only after the move has happened.
			this._targetInFrontParent = this.targetInFront.parent;
			this.targetInFront.SetParent (this.targetContainer, this.worldPositionStays);
		}

		yield return null;
	}

	private void OnDisable(){
		SaveGameManager.isTutorialActive = false;

		// Sequence
		if (this.overrideTargetAnimation != null && this._dotSequence != null) {
			// Kill(true) completes the sequence first, and the saved scale is then set explicitly.
			this._dotSequence.Kill (true);
			this._dotSequence = null;
			this.overrideTargetAnimation.localScale = this._targetAnimationOriginalScale;

			// Restore target animator
			Animator animator = this.overrideTargetAnimation.GetComponent<Animator> ();
			if (animator != null) {
				animator.enabled = this._targetAnimationOriginalAnimatorEnabled;
			}
		}

		// Move back target
		if (this.targetInFront != null && this._targetInFrontParent != null) {
			// Runs only if the coroutine got as far as reparenting.
			this.targetInFront.SetParent (this._targetInFrontParent, this.worldPositionStays);
		}
		this._targetInFrontParent = null;

		// Remove listener to button click
		if (this.hideOnButtonClick && this.buttonHideSender != null) {
			this.buttonHideSender.onClick.RemoveListener (this.OnButtonHideSenderClick);
		}

		// Enable disabled buttons
		if (this.disableButtons.Count == this._disableButtonsInteractable.Count) {
			for (int i = 0; i < this.disableButtons.Count ; i++){
				this.disableButtons[i].interactable = this._disableButtonsInteractable[i];
			}
		}
		this._disableButtonsInteractable.Clear ();

		// Navigation
		if(this.nextTutorialStep != null){
			// Activating the next step chains tutorial steps together.
			this.nextTutorialStep.gameObject.SetActive (true);
		}

		// On finish
		if (this.hideOnDisable != null) {
			this.hideOnDisable.gameObject.SetActive (true);
		}
	}

	private void Update(){
		// When the target's original parent is hidden, the step deactivates itself, and that runs
		// the OnDisable cleanup.
		if (this.hideOnTargetParentHide && this._targetInFrontParent != null && !this._targetInFrontParent.gameObject.activeInHierarchy ) {
			this.gameObject.SetActive (false);
		}
	}

	// Action handllers
	private void OnButtonHideSenderClick(){
		// Deactivating the object triggers OnDisable, which removes this listener.
		this.gameObject.SetActive (false);
	}
}

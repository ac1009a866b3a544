/*
 * Stretches a sprite to fill the camera view and shows it when the player is hit, either held at
 * its original color or faded out and then disabled.
 */
using DG.Tweening;
using UnityEngine;

public class PlayerHitEffect : MonoBehaviour {
	public SpriteRenderer spriteRenderer;
	public float fadeDuration = 0.5f;

	private Color _origColor;

	void Start () {
		// Full visible height (orthographicSize is half of it) and the matching width. With
		// orthographicSize 5 and aspect 1.6 the sprite is scaled to 16 by 10 and centered at (8,
		// 5).
		float orthoSize = Camera.main.orthographicSize * 2;
		float width = orthoSize * Camera.main.aspect;

		spriteRenderer.transform.position = new Vector3 (width * 0.5f, orthoSize * 0.5f, 0.0f);
		spriteRenderer.transform.localScale = new Vector3 (width / spriteRenderer.bounds.size.x, orthoSize / spriteRenderer.bounds.size.y, 1.0f);

		spriteRenderer.enabled = false;

		_origColor = spriteRenderer.color;
	}

	public void Show () {
		spriteRenderer.enabled = true;
		// Stops any running fade so that its OnComplete does not disable the renderer, and
		// restores the original alpha it had lowered.
		spriteRenderer.DOKill ();
		spriteRenderer.color = _origColor;
	}

	public void ShowAndFade () {
		spriteRenderer.enabled = true;
		spriteRenderer.DOKill ();
		spriteRenderer.color = _origColor;
		spriteRenderer.DOFade (0.0f, fadeDuration).OnComplete (DisableRenderer);
	}

	private void DisableRenderer () {
		spriteRenderer.enabled = false;
	}
}

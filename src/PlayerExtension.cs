/*
 * Base for objects attached to the player that react to gun hits. Subclasses implement GunHit and
 * can call GunHitTint to flash every sprite and mesh renderer beneath them orange-red and back.
 * IsGunHitTinting tells whether that flash is still within its duration. GetPlayerExtension finds
 * the instance through the PlayerExtension tag and returns null when there is none.
 */
using UnityEngine;
using DG.Tweening;

public abstract class PlayerExtension : MonoBehaviour
{
	public abstract void GunHit(Gun gun);

	public EntityMaterialType material;
	[Header("Player extension")]
	public bool canBeTargetedByEnemy = true;
	public int hitTintLoops = 1;
	public float hitTintLoopDuration = 0.12f;
	/// <summary>
	/// Starts far in the past so IsGunHitTinting returns false before the first tint.
	/// </summary>
	private float _lastGunHitTintTime = -99999f;

	public static PlayerExtension GetPlayerExtension()
	{
		GameObject playerExtensionGO = GameObject.FindGameObjectWithTag("PlayerExtension");
		if (playerExtensionGO != null)
		{
			return playerExtensionGO.GetComponent<PlayerExtension>();
		}
		return null;
	}
	
	protected bool IsGunHitTinting()
	{
		// True for hitTintLoops * hitTintLoopDuration seconds after the last tint; for example, 1
		// loop of 0.12 s keeps it true for 0.12 s.
		return Time.time - _lastGunHitTintTime < (hitTintLoops * hitTintLoopDuration);
	}
	
	protected void GunHitTint()
	{
		Color newColorRGB = new Color(1f, 0.25f, 0f, 1f);
		float halfLoopDuration = hitTintLoopDuration * 0.5f;
		Transform body = transform;
		SpriteRenderer[] renderers = body.GetComponentsInChildren<SpriteRenderer>();
		for (int i = 0; i < renderers.Length; ++i)
		{
			var sprite = renderers[i];
			// Keeps each renderer's own alpha so transparent parts stay transparent while tinted.
			Color tempColorRGB = new Color(newColorRGB.r, newColorRGB.g, newColorRGB.b, sprite.color.a);
			Color originalColor = sprite.color;
			var shakeSequence = DOTween.Sequence();
			shakeSequence = shakeSequence.Append(sprite.DOColor(tempColorRGB, halfLoopDuration));
			shakeSequence = shakeSequence.Append(sprite.DOColor(originalColor, halfLoopDuration));
			shakeSequence.SetLoops(hitTintLoops);
		}
		// Unlike the sprite lookup, this one includes inactive children.
		MeshRenderer[] meshRenderers = body.GetComponentsInChildren<MeshRenderer>(true);
		for (int i = 0; i < meshRenderers.Length; ++i)
		{
			var mesh = meshRenderers[i];
			Color tempColorRGB = new Color(newColorRGB.r, newColorRGB.g, newColorRGB.b, mesh.material.color.a);
			Color originalColor = mesh.material.color;
			var shakeSequence = DOTween.Sequence();
			shakeSequence = shakeSequence.Append(mesh.material.DOColor(tempColorRGB, halfLoopDuration));
			shakeSequence = shakeSequence.Append(mesh.material.DOColor(originalColor, halfLoopDuration));
			shakeSequence.SetLoops(hitTintLoops);
		}
		_lastGunHitTintTime = Time.time;
	}
}

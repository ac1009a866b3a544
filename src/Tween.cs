using UnityEngine;

/// <summary>
/// Base of the game's tween components.
/// </summary>
public class Tween : MonoBehaviour
{
	/// <summary>
	/// Destroys this object; the tweens' OnComplete callback when destroyOnEnd is set.
	/// </summary>
	protected void DestroyCallback()
	{
		Destroy(gameObject);
	}
}

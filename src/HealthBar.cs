using UnityEngine;

/// <summary>
/// Health kept within 0..maxHealth, shown by scaling a fill along x. Setting maxHealth refills it.
/// </summary>
public class HealthBar : MonoBehaviour
{
	/// <summary>
	/// Scaled along x from 0 (no health) to 1 (full).
	/// </summary>
	public Transform fill;

	[SerializeField] private int _maxHealth = 1;
	[SerializeField] private int _health = 1;

	public int maxHealth
	{
		get { return _maxHealth; }
		set
		{
			_maxHealth = Mathf.Max(0, value);
			_health = _maxHealth;
			UpdateBars();
		}
	}

	public int health
	{
		get { return _health; }
		set { _health = Mathf.Clamp(value, 0, _maxHealth); }
	}

	/// <summary>
	/// From 0 to 1; an empty bar (maxHealth 0) gives 0.
	/// </summary>
	public float GetHealthPercentage()
	{
		if (_maxHealth <= 0)
		{
			return 0f;
		}
		return (float)_health / _maxHealth;
	}

	public virtual void UpdateBars()
	{
		if (fill != null)
		{
			Vector3 scale = fill.localScale;
			scale.x = GetHealthPercentage();
			fill.localScale = scale;
		}
	}
}

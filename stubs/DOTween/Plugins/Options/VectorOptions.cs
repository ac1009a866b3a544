// Stands in for DOTween's VectorOptions: the snapping option of the vector shortcuts.
using UnityEngine;

namespace DG.Tweening.Plugins.Options
{
	/// <summary>Snapping of tweened vectors: when on, each value is rounded to whole units.</summary>
	internal struct VectorOptions
	{
		internal bool snapping;

		internal VectorOptions(bool snapping) { this.snapping = snapping; }

		internal Vector3 Apply(Vector3 v)
		{
			if (!snapping) return v;
			return new Vector3(Mathf.RoundToInt(v.x), Mathf.RoundToInt(v.y), Mathf.RoundToInt(v.z));
		}
	}
}

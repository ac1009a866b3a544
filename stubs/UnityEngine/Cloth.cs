// Stands in for Unity's Cloth: only its enabled switch; no simulation.
namespace UnityEngine
{
	public sealed class Cloth : Component
	{
		public bool enabled = true;
	}
}

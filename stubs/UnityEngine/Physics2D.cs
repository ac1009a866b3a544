// Stands in for Unity's Physics2D: the gravity setting; no simulation.
namespace UnityEngine
{
	public static class Physics2D
	{
		public static Vector2 gravity = new Vector2(0f, -9.81f);
	}
}

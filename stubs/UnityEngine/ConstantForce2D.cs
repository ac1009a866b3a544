// Stands in for Unity's ConstantForce2D: its switch only; nothing pushed.
namespace UnityEngine
{
	public sealed class ConstantForce2D : Behaviour
	{
	}
}

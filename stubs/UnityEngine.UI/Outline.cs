// Stands in for Unity UI's Outline (and its BaseMeshEffect base): an on/off effect; nothing drawn.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public abstract class BaseMeshEffect : UIBehaviour
	{
	}

	public class Outline : BaseMeshEffect
	{
	}
}

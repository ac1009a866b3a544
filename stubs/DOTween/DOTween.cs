// Stands in for DOTween's DOTween class: the entry point that makes sequences.
using DG.Tweening.Core;

namespace DG.Tweening
{
	/// <summary>Makes sequences; tweens are made by the shortcut extensions.</summary>
	public static class DOTween
	{
		/// <summary>A new empty sequence, playing.</summary>
		public static Sequence Sequence()
		{
			return new Sequence();
		}
	}
}

// Stands in for DOTween's Ease: the ease curves the game names (values as DOTween numbers them).
namespace DG.Tweening
{
	/// <summary>Ease curve of a tween.</summary>
	public enum Ease
	{
		Linear = 1,
		InQuad = 5,
		OutQuad = 6,
		InCubic = 8,
		OutCubic = 9
	}
}

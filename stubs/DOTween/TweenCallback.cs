// Stands in for DOTween's TweenCallback: the delegate of tween and sequence callbacks.
namespace DG.Tweening
{
	/// <summary>A callback without parameters (OnComplete, AppendCallback).</summary>
	public delegate void TweenCallback();
}

// Stands in for DOTween's RotateMode: how DORotate/DOLocalRotate reach their end value.
namespace DG.Tweening
{
	/// <summary>Rotation modes of the rotate shortcuts.</summary>
	public enum RotateMode
	{
		/// <summary>The shortest way to the given euler angles (never more than 180° per axis).</summary>
		Fast = 0,
		/// <summary>Adds the given euler angles to the start rotation, around world axes (360 = a full turn).</summary>
		WorldAxisAdd = 3
	}
}

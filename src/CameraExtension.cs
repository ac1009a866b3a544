using UnityEngine;

public static class CameraExtension
{
	/// <summary>
	/// Half the orthographic view's width in world units, the horizontal counterpart of
	/// orthographicSize.
	/// </summary>
	public static float GetOrtographicSizeWidth(this Camera camera)
	{
		return camera.orthographicSize * camera.aspect;
	}
}

/*
 * Renders the attached camera into a new render texture sized to the camera's pixel dimensions at
 * Awake and, when a raw image is assigned, displays it there; it also runs in edit mode.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode, RequireComponent(typeof(Camera))]
public class UIRenderTextureCamera : MonoBehaviour
{
	RenderTexture _rt;

	public RawImage rawImageTarget;

	#region unity
	void Awake()
	{
		// create rt and assign to attached camera
        CreateRenderTexture();

		if (rawImageTarget != null)
		{
			rawImageTarget.texture = _rt;
		}
	}
	#endregion

	#region utils
	void CreateRenderTexture()
	{
		Camera camera = GetComponent<Camera>();

		// 24-bit depth buffer; no mipmaps, point filtering and clamped wrapping.
		_rt = new RenderTexture (camera.pixelWidth, camera.pixelHeight, 24);
		_rt.autoGenerateMips = false;
		_rt.useMipMap = false;
		_rt.filterMode = FilterMode.Point;
		_rt.wrapMode = TextureWrapMode.Clamp;
		camera.targetTexture = _rt;
	}
	#endregion
}

// Stands in for Unity's Camera: holds its values and does the orthographic screen/world maths.
namespace UnityEngine
{
	/// <summary>
	/// A 2D camera: looks down +z from its transform position, orthographicSize is half the view
	/// height and aspect its width/height. Nothing is drawn.
	/// </summary>
	public sealed class Camera : Behaviour
	{
		private float _aspect = -1f;

		public float orthographicSize = 5f;
		public RenderTexture targetTexture;

		/// <summary>The first enabled camera tagged "MainCamera", or null.</summary>
		public static Camera main
		{
			get
			{
				foreach (Camera c in FindObjectsOfType<Camera>())
				{
					if (c.enabled && c.CompareTag("MainCamera")) return c;
				}
				return null;
			}
		}

		public int pixelWidth { get { return targetTexture != null ? targetTexture.width : Screen.width; } }
		public int pixelHeight { get { return targetTexture != null ? targetTexture.height : Screen.height; } }

		/// <summary>Width over height: the pixel size's unless set.</summary>
		public float aspect
		{
			get { return _aspect > 0f ? _aspect : (float)pixelWidth / pixelHeight; }
			set { _aspect = value; }
		}

		public void ResetAspect()
		{
			_aspect = -1f;
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			Vector3 p = transform.position;
			return new Vector3(p.x + (position.x * 2f - 1f) * orthographicSize * aspect,
			                   p.y + (position.y * 2f - 1f) * orthographicSize,
			                   p.z + position.z);
		}

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 p = transform.position;
			return new Vector3(((position.x - p.x) / (orthographicSize * aspect) + 1f) * 0.5f,
			                   ((position.y - p.y) / orthographicSize + 1f) * 0.5f,
			                   position.z - p.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return ViewportToWorldPoint(new Vector3(position.x / pixelWidth, position.y / pixelHeight, position.z));
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = WorldToViewportPoint(position);
			return new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z);
		}
	}
}

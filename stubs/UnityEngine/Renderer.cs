// Stands in for Unity's Renderer: enabled, materials, sorting and world bounds held; nothing drawn.
namespace UnityEngine
{
	public class Renderer : Component
	{
		private Material _material;

		public bool enabled = true;
		public int sortingOrder;
		public string sortingLayerName = "Default";

		/// <summary>
		/// This renderer's own copy of its material, made on first read (of the shared one, or of
		/// the default sprite material), as Unity does.
		/// </summary>
		public Material material
		{
			get
			{
				if (_material == null || _material._owner != this)
				{
					_material = _material != null ? new Material(_material) : new Material(Shader.Find("Sprites/Default"));
					_material._owner = this;
				}
				return _material;
			}
			set { _material = value; }
		}

		public Material sharedMaterial { get { return _material; } set { _material = value; } }

		/// <summary>World bounds: the local bounds' corners through the transform.</summary>
		public Bounds bounds
		{
			get
			{
				Bounds local = localBounds;
				Vector3 min = local.min, max = local.max;
				Vector3 wmin = transform.TransformPoint(min), wmax = wmin;
				for (int i = 1; i < 8; i++)
				{
					Vector3 corner = new Vector3((i & 1) != 0 ? max.x : min.x, (i & 2) != 0 ? max.y : min.y, (i & 4) != 0 ? max.z : min.z);
					Vector3 w = transform.TransformPoint(corner);
					wmin = Vector3.Min(wmin, w);
					wmax = Vector3.Max(wmax, w);
				}
				return new Bounds((wmin + wmax) * 0.5f, wmax - wmin);
			}
		}

		/// <summary>Bounds in the object's own space; empty at the pivot for renderers with no shape.</summary>
		protected virtual Bounds localBounds { get { return new Bounds(Vector3.zero, Vector3.zero); } }
	}
}

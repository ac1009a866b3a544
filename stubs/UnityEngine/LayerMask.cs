// Stands in for Unity's LayerMask over a fixed layer table (Unity's built-in layers and the game's own).
namespace UnityEngine
{
	public struct LayerMask
	{
		/// <summary>The project's layers by index; empty entries are unused.</summary>
		private static readonly string[] _layers =
		{
			"Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "",
			"Player", "PlayerExtension", "Terrain", "TerrainCollider", "WaterCollider", "Enemy"
		};

		public int value;

		public static implicit operator int(LayerMask mask) { return mask.value; }
		public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }

		/// <summary>The layer's index, or -1 for an unknown name.</summary>
		public static int NameToLayer(string layerName)
		{
			if (string.IsNullOrEmpty(layerName)) return -1;
			return System.Array.IndexOf(_layers, layerName);
		}

		public static string LayerToName(int layer)
		{
			return layer >= 0 && layer < _layers.Length ? _layers[layer] : "";
		}

		public static int GetMask(params string[] layerNames)
		{
			int mask = 0;
			foreach (string name in layerNames)
			{
				int layer = NameToLayer(name);
				if (layer >= 0) mask |= 1 << layer;
			}
			return mask;
		}
	}
}

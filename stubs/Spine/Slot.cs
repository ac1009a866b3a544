// Stands in for Spine's Slot (with spine-unity's SetColor): a named slot holding an attachment and a color.
using UnityEngine;

namespace Spine
{
	/// <summary>A slot: its attachment and its tint color.</summary>
	public class Slot
	{
		public Slot(string name)
		{
			Name = name;
		}

		/// <summary>A copy of the slot: same attachment and color.</summary>
		public Slot(Slot slot) : this(slot.Name)
		{
			Attachment = slot.Attachment;
			SetColor(new Color(slot.R, slot.G, slot.B, slot.A));
		}

		public string Name { get; }

		/// <summary>The attachment shown in the slot, or null.</summary>
		public Attachment Attachment { get; set; }

		public float R { get; private set; } = 1f;
		public float G { get; private set; } = 1f;
		public float B { get; private set; } = 1f;
		public float A { get; private set; } = 1f;

		public void SetColor(Color color)
		{
			R = color.r;
			G = color.g;
			B = color.b;
			A = color.a;
		}
	}
}

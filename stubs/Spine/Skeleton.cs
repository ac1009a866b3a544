// Stands in for Spine's Skeleton: bones and slots by name (set up by the host or a test, as the skeleton asset would).
using System.Collections.Generic;

namespace Spine
{
	/// <summary>A skeleton's bones and slots, and its data (animations).</summary>
	public class Skeleton
	{
		public SkeletonData Data { get; }
		public List<Bone> Bones { get; } = new List<Bone>();
		public List<Slot> Slots { get; } = new List<Slot>();

		public Skeleton()
		{
			Data = new SkeletonData();
		}

		/// <summary>A copy of the skeleton with its own bones and slots in the same pose, sharing its data.</summary>
		public Skeleton(Skeleton skeleton)
		{
			Data = skeleton.Data;
			foreach (Bone bone in skeleton.Bones)
				Bones.Add(new Bone(bone, bone.Parent == null ? null : FindBone(bone.Parent.Name)));
			foreach (Slot slot in skeleton.Slots)
				Slots.Add(new Slot(slot));
		}

		/// <summary>The bone of that name, or null.</summary>
		public Bone FindBone(string boneName)
		{
			foreach (Bone bone in Bones)
				if (bone.Name == boneName) return bone;
			return null;
		}

		/// <summary>The slot of that name, or null.</summary>
		public Slot FindSlot(string slotName)
		{
			foreach (Slot slot in Slots)
				if (slot.Name == slotName) return slot;
			return null;
		}

		/// <summary>The attachment of that name on the slot of that name, or null.</summary>
		public Attachment GetAttachment(string slotName, string attachmentName)
		{
			Slot slot = FindSlot(slotName);
			if (slot == null || slot.Attachment == null || slot.Attachment.Name != attachmentName) return null;
			return slot.Attachment;
		}
	}
}

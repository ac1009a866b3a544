// Stands in for Spine's Attachment: the named thing a slot shows.
namespace Spine
{
	/// <summary>Base of attachments.</summary>
	public abstract class Attachment
	{
		protected Attachment(string name)
		{
			Name = name;
		}

		public string Name { get; }
	}
}

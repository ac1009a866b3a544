// Stands in for Unity's Collision2D and ContactPoint2D: contact data that whoever plays the engine builds and hands to OnCollisionEnter2D.
namespace UnityEngine
{
	public class Collision2D
	{
		/// <summary>Not Unity API: the contact as the engine would report it to the other side.</summary>
		public Collision2D(Collider2D collider, Vector2 relativeVelocity, params ContactPoint2D[] contacts)
		{
			this.collider = collider;
			this.relativeVelocity = relativeVelocity;
			this.contacts = contacts ?? new ContactPoint2D[0];
		}

		/// <summary>The incoming collider (the other object's).</summary>
		public Collider2D collider { get; }
		public Vector2 relativeVelocity { get; }
		public ContactPoint2D[] contacts { get; }
		public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }
	}

	public struct ContactPoint2D
	{
		/// <summary>Not Unity API: a contact at a world point.</summary>
		public ContactPoint2D(Vector2 point)
		{
			this.point = point;
		}

		public Vector2 point { get; }
	}
}

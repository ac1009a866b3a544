// Stands in for Unity's Rigidbody2D (with RigidbodyType2D, RigidbodyConstraints2D, ForceMode2D): values held, no simulation.
using System;

namespace UnityEngine
{
	public enum RigidbodyType2D { Dynamic = 0, Kinematic = 1, Static = 2 }

	[Flags]
	public enum RigidbodyConstraints2D
	{
		None = 0,
		FreezePositionX = 1,
		FreezePositionY = 2,
		FreezePosition = 3,
		FreezeRotation = 4,
		FreezeAll = 7
	}

	public enum ForceMode2D { Force = 0, Impulse = 1 }

	/// <summary>
	/// A body that holds its velocities and settings; forces change the velocity as one physics
	/// step would, but nothing moves it: whoever plays the engine moves and collides things.
	/// </summary>
	public sealed class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float angularVelocity;
		public RigidbodyType2D bodyType = RigidbodyType2D.Dynamic;
		public RigidbodyConstraints2D constraints;
		public float gravityScale = 1f;
		public float mass = 1f;

		public bool isKinematic
		{
			get { return bodyType == RigidbodyType2D.Kinematic; }
			set { bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; }
		}

		public bool freezeRotation
		{
			get { return (constraints & RigidbodyConstraints2D.FreezeRotation) != 0; }
			set
			{
				if (value) constraints |= RigidbodyConstraints2D.FreezeRotation;
				else constraints &= ~RigidbodyConstraints2D.FreezeRotation;
			}
		}

		/// <summary>The body's angle in degrees: its transform's z rotation.</summary>
		public float rotation
		{
			get { return transform.eulerAngles.z; }
			set { transform.rotation = Quaternion.Euler(0f, 0f, value); }
		}

		public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
		{
			if (bodyType != RigidbodyType2D.Dynamic) return;
			velocity += force / mass * (mode == ForceMode2D.Impulse ? 1f : Time.fixedDeltaTime);
		}

		/// <summary>The linear part of the push only; no torque is worked out.</summary>
		public void AddForceAtPosition(Vector2 force, Vector2 position, ForceMode2D mode = ForceMode2D.Force)
		{
			AddForce(force, mode);
		}
	}
}

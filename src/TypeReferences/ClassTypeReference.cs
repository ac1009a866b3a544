using System;

namespace TypeReferences
{
	/// <summary>
	/// A type picked in the inspector, kept by its (assembly qualified) name.
	/// </summary>
	[Serializable]
	public sealed class ClassTypeReference
	{
		/// <summary>
		/// The type's name as the inspector stores it; an empty name means no type.
		/// </summary>
		public string classRef = string.Empty;

		/// <summary>
		/// The named type, or null when the name is empty or names no loaded type.
		/// </summary>
		public Type Type
		{
			get { return string.IsNullOrEmpty(classRef) ? null : Type.GetType(classRef); }
		}
	}
}

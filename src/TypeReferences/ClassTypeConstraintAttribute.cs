using System;
using UnityEngine;

namespace TypeReferences
{
	/// <summary>
	/// Base for attributes that constrain which types are available for selection.
	/// </summary>
	public abstract class ClassTypeConstraintAttribute : PropertyAttribute
	{
		private bool _allowAbstract;
		private ClassGrouping _grouping = ClassGrouping.ByNamespaceFlat;

		protected ClassTypeConstraintAttribute()
		{
		}

		/// <summary>
		/// Grouping style in dropdown
		/// </summary>
		public ClassGrouping Grouping
		{
			get { return _grouping; }
			set { _grouping = value; }
		}
		
		/// <summary>
		/// Are abstract types allowed?
		/// </summary>
		public bool AllowAbstract
		{
			get { return _allowAbstract; }
			set { _allowAbstract = value; }
		}

		/// <summary>
		/// Is the supplied type acceptable?
		/// </summary>
		public virtual bool IsConstraintSatisfied(Type type)
		{
			// Abstract types are rejected unless AllowAbstract is set. Interfaces count as
			// abstract.
			return AllowAbstract || !type.IsAbstract;
		}
	}

	/// <summary>
	/// Constrains types to those that extend the specified base type.
	/// Set the base type either through the constructor or by assigning a value
	/// to the public <see cref="BaseType"/> property.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
	public sealed class ClassExtendsAttribute : ClassTypeConstraintAttribute
	{
		public ClassExtendsAttribute()
		{
		}

		public ClassExtendsAttribute(Type baseType)
		{
			BaseType = baseType;
		}

		/// <summary>
		/// Type selection is constrained to types that extend this Type.
		/// </summary>
		public Type BaseType { get; private set; }

		public override bool IsConstraintSatisfied(Type type)
		{
			// BaseType must be set, or this call throws. The base type itself is excluded; only
			// types that derive from it pass.
			return base.IsConstraintSatisfied(type) && BaseType.IsAssignableFrom(type) && type != BaseType;
		}
	}

	/// <summary>
	/// Constrains types to those that implement the specified interface.
	/// Set the interface either through the constructor or by assigning a value
	/// to the public <see cref="InterfaceType"/> property.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
	public sealed class ClassImplementsAttribute : ClassTypeConstraintAttribute
	{
		public ClassImplementsAttribute()
		{
		}

		public ClassImplementsAttribute(Type interfaceType)
		{
			InterfaceType = interfaceType;
		}

		/// <summary>
		/// Type selection is constrained to types that implement this Type.
		/// </summary>
		public Type InterfaceType { get; private set; }

		public override bool IsConstraintSatisfied(Type type)
		{
			if (base.IsConstraintSatisfied(type))
			{
				// GetInterfaces lists both direct and inherited interfaces of the type, but not
				// the type itself. Only an exact match with InterfaceType passes.
				Type[] interfaces = type.GetInterfaces();
				foreach (Type interfaceType in interfaces)
				{
					if (interfaceType == InterfaceType)
					{
						return true;
					}
				}
			}
			return false;
		}
	}
}

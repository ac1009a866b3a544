using System;
using UnityEngine;

/// <summary>
/// Inspector attribute for a method taking an int: an event wired to it in the inspector picks
/// the value from enumType's members.
/// </summary>
[AttributeUsage(AttributeTargets.Method)]
public class EnumActionAttribute : PropertyAttribute
{
	public Type enumType;

	public EnumActionAttribute(Type enumType)
	{
		this.enumType = enumType;
	}
}

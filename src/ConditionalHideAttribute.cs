using System;
using UnityEngine;

/// <summary>
/// Inspector attribute: shows the field only while the named source field is true, or holds one
/// of the given enum values. hideInInspector hides it instead of greying it out; inverse flips
/// the bool condition.
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class ConditionalHideAttribute : PropertyAttribute
{
	public string conditionalSourceField;
	public bool hideInInspector;
	public bool inverse;
	public int[] enumValues;

	public ConditionalHideAttribute(string conditionalSourceField, bool hideInInspector = false, bool inverse = false)
	{
		this.conditionalSourceField = conditionalSourceField;
		this.hideInInspector = hideInInspector;
		this.inverse = inverse;
		this.enumValues = new int[0];
	}

	public ConditionalHideAttribute(string conditionalSourceField, int enumValue, bool hideInInspector)
	{
		this.conditionalSourceField = conditionalSourceField;
		this.hideInInspector = hideInInspector;
		this.enumValues = new int[] { enumValue };
	}

	public ConditionalHideAttribute(string conditionalSourceField, int enumValue1, int enumValue2, bool hideInInspector)
	{
		this.conditionalSourceField = conditionalSourceField;
		this.hideInInspector = hideInInspector;
		this.enumValues = new int[] { enumValue1, enumValue2 };
	}
}

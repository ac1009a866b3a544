using UnityEngine;

/// <summary>
/// Inspector marker for a RangeInt field.
/// </summary>
public class RangeIntAttribute : PropertyAttribute
{
}

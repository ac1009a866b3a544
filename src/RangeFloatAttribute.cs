using UnityEngine;

/// <summary>
/// Inspector marker for a RangeFloat field.
/// </summary>
public class RangeFloatAttribute : PropertyAttribute
{
}

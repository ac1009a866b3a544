using System.Globalization;
using UnityEngine;

/// <summary>
/// Colors to and from hex strings, and rich text color tags.
/// </summary>
public static class ColorConverter
{
	/// <summary>
	/// Reads "RRGGBB" or "RRGGBBAA" (a leading '#' is allowed); alpha is 1 when omitted.
	/// </summary>
	public static Color HexToColor(string hex)
	{
		hex = hex.TrimStart('#');
		byte r = byte.Parse(hex.Substring(0, 2), NumberStyles.HexNumber);
		byte g = byte.Parse(hex.Substring(2, 2), NumberStyles.HexNumber);
		byte b = byte.Parse(hex.Substring(4, 2), NumberStyles.HexNumber);
		byte a = hex.Length >= 8 ? byte.Parse(hex.Substring(6, 2), NumberStyles.HexNumber) : (byte)255;
		return new Color(r / 255f, g / 255f, b / 255f, a / 255f);
	}

	/// <summary>
	/// "#RRGGBBAA", as rich text color tags take it.
	/// </summary>
	public static string ColorToHex(Color color)
	{
		return "#" + ToHexByte(color.r) + ToHexByte(color.g) + ToHexByte(color.b) + ToHexByte(color.a);
	}

	public static string TagStringWithColor(string text, Color color)
	{
		return "<color=" + ColorToHex(color) + ">" + text + "</color>";
	}

	private static string ToHexByte(float value)
	{
		return Mathf.RoundToInt(Mathf.Clamp01(value) * 255f).ToString("X2");
	}
}

/*
 * Skill asset holding a type, icon and localized name and description keys. A non-zero value
 * passed in prefixes the name with a coloured percentage.
 */
using UnityEngine;
using SmartLocalization;

[CreateAssetMenu(fileName = "Skill", menuName = "Data/Skill", order = 1)]
public class SkillData : ScriptableObject {

	public enum Type {
		LaserBeam 		= 10,
        IncreaseMag 	= 20,
		DoubleJump 		= 30,
		GrenadeBigRadius= 40,
		GrenadeFragment = 50,
		GrenadeInflamable=60,
		GrenadeLongThrow= 70,
		Magnet 			= 80,
        AimLaser        = 90,
        DoubleShot      = 100,
        FastReload      = 110
	};

	public Type type;
	public string keyName;
	public string keyDescription;
	public Sprite icon;

	/// <summary>
	/// A value of 15 gives "+15%" wrapped in a colour tag, a space and the localized name; zero
	/// returns the bare name.
	/// </summary>
	public string GetLocalizedName(int value) {
		if (value != 0) {
			// Colour comes from the fixed hex string through ColorConverter.
			Color color = ColorConverter.HexToColor("FFFFFFFF");
			string valueStr = ColorConverter.TagStringWithColor("+" + value + "%", color);
			string skillStr = LanguageManager.Instance.GetTextValue(this.keyName);
			return valueStr + " " + skillStr;
			
		}
		return LanguageManager.Instance.GetTextValue(this.keyName);
	}

	public string GetLocalizedDescription() {
		return LanguageManager.Instance.GetTextValue(this.keyDescription);
	}
};

/*
 * Base for mission components. It holds the mission data, its two integer arguments and a weapon
 * argument, and the complete, failed and rewarded flags, and it builds display text from the data.
 */
using UnityEngine;
public class Mission : MonoBehaviour
{
	public MissionData data;

	public bool isComplete;

	public bool isFailed;

	public bool isRewarded;

	protected bool _showBaseGoalOnFail;

	protected string _progressionText = string.Empty;

	public int arg1;

	public int arg2;

	public WeaponData argWeapon;

	private string _baseText = string.Empty;

	private string _richText = string.Empty;

	public bool showBaseGoalOnFail => _showBaseGoalOnFail;

	public string GetBaseString()
	{
		if (_baseText.Length == 0)
		{
			_baseText = data.GetText(arg1, arg2, argWeapon);
		}
		return _baseText;
	}

	public string GetRichString()
	{
		if (_richText.Length == 0)
		{
			_richText = data.GetRichText((object)arg1, (object)arg2, argWeapon);
		}
		return _richText;
	}

	public string GetHUDString()
	{
		if (isComplete || isFailed)
		{
			return GetBaseString();
		}
		// Rebuilt on every call rather than cached, with progress text such as ": 3/10" appended
		// while the mission is neither complete nor failed.
		return data.GetRichText((object)arg1, (object)arg2, argWeapon) + _progressionText;
	}
}

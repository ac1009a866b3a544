/*
 * Holds the name, current value, max value and icon of one stat row, with no logic.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIStatRow : MonoBehaviour
{
    public Text statName;
    public Text currentValue;
    public Text maxValue;
    public Image icon;
}

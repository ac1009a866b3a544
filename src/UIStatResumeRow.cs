/*
 * Holds the icon and value text of one stat summary row; it has no behavior of its own.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIStatResumeRow : MonoBehaviour
{
    public Image icon;
    public Text textValue;
}

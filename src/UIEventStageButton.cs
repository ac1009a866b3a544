/*
 * Empty MonoBehaviour with no fields or methods; attaching it adds no behavior.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class UIEventStageButton : MonoBehaviour
{

}

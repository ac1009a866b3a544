/*
 * Waits one frame after Start, then forces an immediate layout rebuild of this object's
 * RectTransform.
 */
using System.Collections;
using System. Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UISubScrollMenu : MonoBehaviour
{
	private void Start ()
	{
		// Started by name, so it only works while the method is named RebuildLayout.
		StartCoroutine("RebuildLayout");
	}
	
	private IEnumerator RebuildLayout()
	{
		yield return null;
		LayoutRebuilder.ForceRebuildLayoutImmediate(GetComponent<RectTransform>());
	}
}

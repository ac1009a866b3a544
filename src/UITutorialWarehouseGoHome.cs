/*
 * Declares a component whose only message, OnDisable, has an empty body, so it does no work.
 */
using UnityEngine;
using SmartLocalization;

public class UITutorialWarehouseGoHome : MonoBehaviour {

	private void OnDisable(){
	}
}

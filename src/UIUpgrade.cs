/*
 * Declares a component with empty Start and Update bodies, so attaching it adds no behaviour.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIUpgrade : MonoBehaviour {
	
	void Start () {
		
	}
	
	void Update () {
		
	}
}

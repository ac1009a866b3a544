/*
 * Prompt form adding header and description text fields to UIForm.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class UIPrompt : UIForm 
{
	public Text textHeader;
	public Text textDescription;
}

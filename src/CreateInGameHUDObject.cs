/*
 * Spawns a UI prefab into the HUD's in-game container and positions it on screen over this
 * object's world position, once at Start.
 */
using UnityEngine;

public class CreateInGameHUDObject : MonoBehaviour
{
	public Transform objectPrefab;

	private void Start()
	{
		Transform hudObject = Instantiate(objectPrefab);
		hudObject.transform.SetParent(CanvasHUD.GetHUD().inGameHUDContainer);

		UITools.WorldToScreenSpace((RectTransform)hudObject.transform, transform.position);
	}
}

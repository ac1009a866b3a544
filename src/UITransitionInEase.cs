/*
 * On Start, places the element just outside one edge of the outermost parent canvas, then tweens
 * it with DOTween back to its position at Start, using the set duration and ease. The end point is
 * read from the element itself, so the element must already sit at its final layout position when
 * Start runs.
 */
using UnityEngine;
using DG.Tweening;

// Assumes that various canvas elements are at the construction positions
public class UITransitionInEase : MonoBehaviour {

	public enum Type {
		Top = 1,
		Bottom = 2,
		Left = 3,
		Right = 4
	}

	public Type fromEdge;
	public float duration = 1.0f;
	public Ease ease = Ease.OutQuad;

	void Start () {
		RectTransform rt = this.GetComponent<RectTransform>();
		// Parents are listed from this object upward, so the last entry is the furthest ancestor
		// canvas.
		Canvas parentCanvas = this.GetComponentsInParent<Canvas>()[this.GetComponentsInParent <Canvas>().Length - 1];
		Rect parentCanvasRect = parentCanvas.pixelRect;
		Vector3 initialPosition = rt.position;
		Vector3 targetPosition = rt.position;

		switch(this.fromEdge){
		case Type.Top:
			// With height 100 and pivot.y 0.5, y becomes the canvas height plus 50, which puts the
			// element's bottom edge right at the top of the canvas.
			initialPosition.y = parentCanvasRect.height + rt.rect.height * rt.pivot.y;
			break;
		case Type.Bottom:
			initialPosition.y = 0.0f - rt.rect.height * (1.0f - rt.pivot.y);
			break;
		case Type.Left:
			initialPosition.x = 0.0f - rt.rect.width * (1.0f - rt.pivot.x);
			break;
		case Type.Right:
			initialPosition.x = parentCanvasRect.width + rt.rect.width * rt.pivot.x;
			break;
		default:
			break;
		}

		rt.position = initialPosition;
		rt.DOMove(targetPosition, this.duration, false).SetEase(this.ease);
	}
}

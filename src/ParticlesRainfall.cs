/*
 * Sets the position once at start: x at the camera's orthographic width plus offsetX, y at twice
 * its orthographic size.
 */
using UnityEngine;

public class ParticlesRainfall : MonoBehaviour {
    public float offsetX = 0f;

    private void Start()
    {
        Camera mainCamera = GameCamera.instance.GetCamera();
        transform.position = new Vector3(CameraExtension.GetOrtographicSizeWidth(mainCamera) + offsetX, mainCamera.orthographicSize * 2.0f, 0f);
    }
}

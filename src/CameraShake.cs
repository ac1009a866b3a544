/*
 * Triggers one camera shake of the configured strength when the object wakes.
 */
using UnityEngine;

public class CameraShake : MonoBehaviour
{
    public enum Type
    {
        Small = 10,
        Big = 20,
        Huge = 30
    }

    public Type type = Type.Small;

    private void Awake()
    {
        // No shake happens while the time scale is below half speed.
        if (Time.timeScale < 0.5f)
            return;

        switch (type)
        {
            case Type.Small:
                GameCamera.instance.SmallShake();
                break;
            case Type.Big:
                GameCamera.instance.BigShake();
                break;
            case Type.Huge:
                GameCamera.instance.HugeShake();
                break;
            default:
                break;
        }
    }
}

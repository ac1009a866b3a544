/*
 * Each LateUpdate places the shadow sprite on the terrain surface below this object and fades it
 * by the object's height above the ground.
 */
using UnityEngine;

public class TerrainShadow : MonoBehaviour
{
    private Terrain2D _terrain;

    public bool contraintRotation;

    public SpriteRenderer spriteRenderer;

    public Vector2 offset = Vector2.zero;

    public float opacity = 0.8f;

    public float decay = 0.3f;

    private void Start()
    {
        _terrain = Terrain2D.GetTerrain2D();
    }

    private void LateUpdate()
    {
        float tiltRotation = 0;

        if (contraintRotation)
        {
            spriteRenderer.transform.rotation = Quaternion.Euler(Vector3.zero);
        }
        else
        {
            float parentRotation = transform.rotation.eulerAngles.z;
            spriteRenderer.transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, parentRotation));
        }

        float adjustedY = _terrain.GetHeight(transform.position.x);
        spriteRenderer.transform.position = new Vector3(transform.position.x + offset.x, adjustedY + offset.y + tiltRotation, 0f);

        Color color = spriteRenderer.color;
        // Alpha falls with height and is capped at opacity. With decay 0.3 and opacity 0.8, a
        // height of 1 gives 0.7, a height of 0.5 gives 0.85, capped to 0.8, and from about 3.3 up
        // the alpha is 0.
        color.a = Mathf.Clamp(1.0f - (transform.position.y - adjustedY) * decay, 0f, opacity);

        spriteRenderer.color = color;
    }
}

/*
 * Scrolls each child left at speed units per second and wraps its x into the band from -offsetX to
 * the camera's visible width plus offsetX, so children that leave the left end reappear at the
 * right.
 */
using UnityEngine;

public class ParallaxHorizontal : MonoBehaviour
{
    public Parallax.Type type;
    public float speed = 3.5f;

    public float offsetX = 10f;

    void Update()
    {
        float totalWidth = Camera.main.orthographicSize * Camera.main.aspect * 2f;
        float startX = -offsetX;
        float endX = totalWidth + offsetX;
        float moveX = -Time.deltaTime * speed;
        for (int i = 0; i < transform.childCount; ++i)
        {
            Transform child = transform.GetChild(i);
            Vector3 position = child.position;
            // For example, width 20 and offsetX 10 give a band of -10 to 30; a child at -10 moving
            // by -0.5 wraps to 29.5.
            position.x = Mathf.Repeat(position.x - startX + moveX, endX - startX) + startX;
            child.position = position;
        }
    }

    private void OnDrawGizmosSelected()
    {
        Gizmos.color = new Color(0f, 1f, 0f, 0.3f);
        float totalWidth = Camera.main.orthographicSize * Camera.main.aspect * 2f;
        float startX = -offsetX;
        float endX = totalWidth + offsetX;

        Gizmos.DrawLine(new Vector3(startX, -1000f, 0f), new Vector3(startX, 1000f, 0f));
        Gizmos.DrawLine(new Vector3(endX, -1000f, 0f), new Vector3(endX, 1000f, 0f));
    }
}

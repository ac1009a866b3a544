/*
 * Places and stretches a sprite over the main orthographic camera's view, using a centre of half
 * the view's width and height from the world origin.
 */
using UnityEngine;

public class CenteredFullScreenSprite : MonoBehaviour
{
    public SpriteRenderer spriteRenderer;

    public bool centerHorizontal = true;
    public bool certerVertical = true;
    public bool scaleHorizontal = true;
    public bool scaleVertical = true;

    private void Start()
    {
        float screenHeight = Camera.main.orthographicSize * 2;
        float screenWidth = screenHeight * Camera.main.aspect;

        float centerPosX = (centerHorizontal) ? screenWidth * 0.5f : transform.position.x;
        float centerPosY = (certerVertical) ? screenHeight * 0.5f : transform.position.y;

        spriteRenderer.transform.position = new Vector3(centerPosX, centerPosY, 0);
        // The scale is the view size divided by the sprite's current world bounds. For example,
        // orthographic size 5 at 16:9 gives a 17.78 by 10 view, so a 1 by 1 sprite scales to 17.78
        // by 10.
        spriteRenderer.transform.localScale = new Vector3((scaleHorizontal) ? screenWidth / spriteRenderer.bounds.size.x : 1f, (scaleVertical) ? screenHeight / spriteRenderer.bounds.size.y : 1f, 1f);
    }
}

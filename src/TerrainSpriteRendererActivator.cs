/*
 * Shows a sprite at once while the trigger overlaps a Terrain-tagged collider, and fades it out
 * over 0.25 seconds on exit. It starts fully transparent, optionally tinted to the terrain colour.
 */
using UnityEngine;

using DG.Tweening;

public class TerrainSpriteRendererActivator : MonoBehaviour
{
    public SpriteRenderer spriteRenderer;
    public bool useTerrainColor = true;

    private void Start()
    {
        if (useTerrainColor)
        {
            Terrain2D terrain = Terrain2D.GetTerrain2D();
            spriteRenderer.color = terrain.terrainColor;
        }

        Color color = spriteRenderer.color;
        color.a = 0f;
        spriteRenderer.color = color;
    }

    protected virtual void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag.Equals("Terrain"))
        {
            if (spriteRenderer.color.a != 1f)
            {
                // Any running fade is killed first, so it cannot keep lowering alpha after alpha
                // is set to 1.
                spriteRenderer.DOKill();
                Color color = spriteRenderer.color;
                color.a = 1f;
                spriteRenderer.color = color;
            }
        }
    }

    protected virtual void OnTriggerExit2D(Collider2D other)
    {
        if (other.tag.Equals("Terrain"))
        {
            // The fade starts only from full alpha, so an exit during a fade does not restart it.
            if (spriteRenderer.color.a == 1f)
            {
                spriteRenderer.DOKill();
                spriteRenderer.DOFade(0f, 0.25f);
            }
        }
    }
}

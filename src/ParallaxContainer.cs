/*
 * Drives every ParallaxHorizontal layer beneath it from one base speed. Each frame it looks the
 * layers up again and sets each one's speed to parallaxSpeed times the multiplier for its type. At
 * start it moves the container to the terrain's minimum height and lowers Front layers by that
 * same amount, which cancels the lift for them.
 */
using UnityEngine;

public class ParallaxContainer : MonoBehaviour
{
    /// <summary>
    /// The default of 0 overwrites each layer's own speed every frame, so layers stand still until
    /// this is set.
    /// </summary>
    public float parallaxSpeed = 0f;
    public float parallaxFrontMultiplier = 1f;
    public float parallaxDetailMultiplier = 0.8f;
    public float parallaxNearMultiplier = 0.6f;
    public float parallaxMidMultiplier = 0.4f;
    public float parallaxFarMultiplier = 0.2f;
    public float parallaxBackgroundMultiplier = 0.1f;
    
    public static ParallaxContainer GetParallax()
    {
        // Needs an object tagged Parallax in the scene; with none, the lookup gives null and the
        // GetComponent call throws.
        return GameObject.FindGameObjectWithTag("Parallax").GetComponent<ParallaxContainer>();
    }

    private void Start()
    {
        transform.position = Vector3.up * Terrain2D.GetTerrain2D().terrainMinHeight;
        var parallaxHorizontalArray = GetComponentsInChildren<ParallaxHorizontal>();
        foreach (var parallax in parallaxHorizontalArray)
        {
            if (parallax.type == Parallax.Type.Front)
            {
                parallax.transform.localPosition += Vector3.down * Terrain2D.GetTerrain2D().terrainMinHeight;
            }
        }
    }

    private void Update()
    {
        // The lookup runs every frame, so layers added at runtime are picked up. For example,
        // parallaxSpeed 5 gives Mid layers 2 and Background layers 0.5.
        var parallaxHorizontalArray = GetComponentsInChildren<ParallaxHorizontal>();
        foreach (var parallax in parallaxHorizontalArray)
        {
            switch (parallax.type)
            {
                case Parallax.Type.Detail:
                    parallax.speed = parallaxSpeed * parallaxDetailMultiplier;
                    break;
                case Parallax.Type.Near:
                    parallax.speed = parallaxSpeed * parallaxNearMultiplier;
                    break;
                case Parallax.Type.Mid:
                    parallax.speed = parallaxSpeed * parallaxMidMultiplier;
                    break;
                case Parallax.Type.Far:
                    parallax.speed = parallaxSpeed * parallaxFarMultiplier;
                    break;
                case Parallax.Type.Background:
                    parallax.speed = parallaxSpeed * parallaxBackgroundMultiplier;
                    break;
                case Parallax.Type.Front:
                    parallax.speed = parallaxSpeed * parallaxFrontMultiplier;
                    break;
            }
        }
    }
}

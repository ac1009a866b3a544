/*
 * Plays a particle system while its trigger overlaps a collider tagged Terrain and stops it on
 * exit, optionally setting the start colour to the terrain colour.
 */
using UnityEngine;

public class TerrainParticlesActivator : MonoBehaviour
{
    public ParticleSystem particles;
    public bool useTerrainColor = true;

    private void Start()
    {
        if (useTerrainColor)
        {
            Terrain2D terrain = Terrain2D.GetTerrain2D();
            ParticleSystem.MainModule mainModule = particles.main;
            mainModule.startColor = new ParticleSystem.MinMaxGradient(terrain.terrainColor);
        }
    }

    protected virtual void OnTriggerEnter2D(Collider2D other)
    {
        // Matching is by tag rather than by layer, so terrain colliders need the Terrain tag.
        if (other.tag.Equals("Terrain"))
        {
            particles.Play();
        }
    }

    protected virtual void OnTriggerExit2D(Collider2D other)
    {
        if (other.tag.Equals("Terrain"))
        {
            particles.Stop();
        }
    }
}

/*
 * Sets the start colour of the particle system on this object to the terrain colour, once at
 * start.
 */
using UnityEngine;

public class TerrainParticlesColor : MonoBehaviour
{
    private void Start()
    {
        Terrain2D terrain = Terrain2D.GetTerrain2D();
        ParticleSystem particles = GetComponent<ParticleSystem>();
        ParticleSystem.MainModule mainModule = particles.main;
        mainModule.startColor = new ParticleSystem.MinMaxGradient(terrain.terrainColor);
    }
}

/*
 * Spawns rain impact effects at random intervals drawn from frequencyRange. Each time, it picks
 * water or terrain with even odds, takes a random x inside the view width, and places the matching
 * particle and sound prefabs just below that surface's height. Start caches both surfaces,
 * computes the x range and starts the loop. OnEnable restarts the loop after reactivation, since
 * deactivating the object stops its coroutines.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ParticlesRainfallImpactGenerator : MonoBehaviour
{
    public Transform particlesOnWaterImpactPrefab;
    public Transform sfxOnWaterImpactPrefab;
    public Transform particlesOnTerrainImpactPrefab;
    public Transform sfxOnTerrainImpactPrefab;
    public RangeFloat frequencyRange = new RangeFloat(0.5f, 1f);
    
    /// <summary>
    /// Guards OnEnable: the first OnEnable runs before Start, when the surfaces and x range are not
    /// set yet, and Start starts the loop itself.
    /// </summary>
    private bool _initialized;
    private Water2D _water2D;
    private Terrain2D _terrain2D;
    private RangeFloat _xRange;
    
    private void Start()
    {
        _water2D = Water2D.GetWater2D();
        _terrain2D = Terrain2D.GetTerrain2D();
        _initialized = true;
        
        float totalWidth = CameraExtension.GetOrtographicSizeWidth(GameCamera.instance.GetCamera()) * 2;
        // Stays 1 unit in from each side; for example, a total width of 20 gives x between 1 and
        // 19.
        _xRange = new RangeFloat(1f, totalWidth - 1f);
        
        StartCoroutine(GenerateParticlesCoroutine());
    }

    private void OnEnable()
    {
        if (_initialized)
        {
            StartCoroutine(GenerateParticlesCoroutine());
        }
    }
    
    private IEnumerator GenerateParticlesCoroutine()
    {
        while (true)
        {
            yield return new WaitForSeconds(frequencyRange.Random());
            // Half of the values 0 to 999 are even, so water and terrain are equally likely.
            if (Random.Range(0, 1000) % 2 == 0)
            {
                //WATER
                float x = _xRange.Random();
                float y = _water2D.GetHeight(x) - Random.Range(0.15f, 0.4f);
                if (particlesOnWaterImpactPrefab != null)
                {
                    Instantiate(particlesOnWaterImpactPrefab, new Vector3(x, y, 0f), Quaternion.identity);
                }
                if (sfxOnWaterImpactPrefab != null)
                {
                    Instantiate(sfxOnWaterImpactPrefab, new Vector3(x, y, 0f), Quaternion.identity);
                }
            }
            else
            {
                //TERRAIN
                float x = _xRange.Random();
                float y = _terrain2D.GetHeight(x) - Random.Range(0.1f, 0.2f);
                if (particlesOnTerrainImpactPrefab != null)
                {
                    Instantiate(particlesOnTerrainImpactPrefab, new Vector3(x, y, 0f), Quaternion.identity);
                }
                if (sfxOnTerrainImpactPrefab != null)
                {
                    Instantiate(sfxOnTerrainImpactPrefab, new Vector3(x, y, 0f), Quaternion.identity);
                }
            }
        }
    }
}

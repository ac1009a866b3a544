/*
 * On spawn, places every sfx prefab on the water surface at its own x, plays one random clip from
 * audioClips, then destroys itself.
 */
using System.Collections.Generic;
using UnityEngine;

public class Water2DExplosion : MonoBehaviour
{
    public List<Transform> sfx = new List<Transform>();
    public List<AudioClip> audioClips = new List<AudioClip>();

    private void Start()
    {
        Water2D water = Water2D.GetWater2D();
        float height = water.GetHeight(transform.position.x);
        Vector3 pos = new Vector3(transform.position.x, height, 0);

        for (int i = 0; i < sfx.Count; ++i)
        {
            Instantiate(sfx[i], pos, Quaternion.identity);
        }

        AudioManager.PlayOneShotRandom(audioClips);

        Destroy(gameObject);
    }
}

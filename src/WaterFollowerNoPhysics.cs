/*
 * Moves the object left each frame at the water's speed, so it drifts with the water.
 */
using UnityEngine;

public class WaterFollowerNoPhysics : MonoBehaviour
{
    private Water2D _water;

    private void Start()
    {
        _water = Water2D.GetWater2D();
    }

    private void Update()
    {
        {
            Vector3 pos = transform.position;
            pos.x -= _water.waterSpeed * Time.deltaTime;
            transform.position = pos;
        }
    }
}

/*
 * Spawns a copy of prefab at this object's position every loopTime seconds.
 */
using UnityEngine;

public class PrefabLoopSpawner : MonoBehaviour
{
    public Transform prefab;
    public float loopTime = 1f;

    private float _elapsed;

    private void Update()
    {
        _elapsed += Time.deltaTime;
	    if (_elapsed >= loopTime)
	    {
		    var instance = Instantiate(prefab);
		    instance.position = transform.position;
		    // Subtracting keeps the leftover time, yet at most one copy spawns per frame.
		    _elapsed -= loopTime;
	    }
    }
}

/*
 * At Start, instantiates the optional prefab as a child at the given local offset; when the object
 * is selected, a magenta gizmo marks that spot in the editor.
 */
using UnityEngine;

public class ChildPrefabBuilder : MonoBehaviour
{
    public Transform prefab;

    public Vector2 offset = Vector2.zero;

    private void Start()
    {
        if (prefab != null)
        {
            Transform child = Instantiate(prefab);
            child.parent = transform;
            child.localPosition = offset;
        }
    }

    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.magenta;
        Gizmos.DrawWireSphere(transform.position + (Vector3)offset, 0.1f);
    }
}

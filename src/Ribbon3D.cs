/*
 * Shows or hides a ribbon root object and tints its two skinned meshes. When the ribbon is shown,
 * each Cloth component on the meshes is toggled off and on after activation.
 */
using UnityEngine;

public class Ribbon3D : MonoBehaviour { 

    public Transform            root;
    public SkinnedMeshRenderer  mesh1;
    public SkinnedMeshRenderer  mesh2;

    public void EnableRibbon(bool enable)
    {
        // Acts only on an actual change, so repeated calls with the same value do nothing.
        if (enable && !root.gameObject.activeSelf)
        {
            root.gameObject.SetActive(enable);
            if (enable)
            {
                Cloth cloth1 = mesh1.GetComponent<Cloth>();
                Cloth cloth2 = mesh2.GetComponent<Cloth>();
                if (cloth1 != null)
                {
                    cloth1.enabled = false;
                    cloth1.enabled = true;
                }
                if (cloth2 != null)
                {
                    cloth2.enabled = false;
                    cloth2.enabled = true;
                }
            }
        }
        else if (!enable && root.gameObject.activeSelf)
        {
            root.gameObject.SetActive(false);
        }
    }

    public void SetColor(Color color)
    {
        // Renderer.material gives this renderer its own material instance, so other objects using
        // the shared material are not tinted.
        mesh1.material.SetColor("_Color", color);
        mesh2.material.SetColor("_Color", color);
    }
}

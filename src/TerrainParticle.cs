/*
 * Builds a small irregular polygon once at start, textured with the terrain's texture. It is a
 * centre vertex plus five rim vertices at random radii between 0.1 and maxRadius, joined into five
 * fan triangles.
 */
using UnityEngine;

public class TerrainParticle : MonoBehaviour
{
    public MeshRenderer meshRenderer;
    public MeshFilter meshFilter;
    public float maxRadius = 0.5f;

    // Start is called before the first frame update
    void Start()
    {
        Terrain2D terrain = Terrain2D.GetTerrain2D();
        meshRenderer.material.mainTexture = terrain.texture;

        int NUM_VERTICES = 6; // Center + Sections + 1 (Sections repeat)

        Vector3[] vertices = new Vector3[NUM_VERTICES];
        Vector2[] uv = new Vector2[vertices.Length];
        int[] indices = new int[(vertices.Length - 1) * 3];

        vertices[0] = Vector3.zero;
        uv[0] = new Vector2(0.5f, 0.5f);

        // 360 degrees over five rim vertices gives 72-degree steps. x takes the sine and y the
        // cosine, so angles run from straight up. Rim UVs use a fixed 0.5 radius, so the texture
        // maps as a circle while the outline stays jagged.
        float step = Mathf.Deg2Rad * (360f / (NUM_VERTICES - 1));
        float radius = 0.5f;
        for (int i = 1; i < NUM_VERTICES; i++)
        {
            float cos = Mathf.Sin(step * i);
            float sin = Mathf.Cos(step * i);
            vertices[i] = new Vector3(cos * Random.Range(0.1f, maxRadius), sin * Random.Range(0.1f, maxRadius), 0f);
            uv[i] = new Vector2(0.5f + cos * radius, 0.5f + sin * radius);
        }

        int indexIdx = 0;
        for (int i = 0; i < NUM_VERTICES - 2; i++)
        {
            indices[indexIdx++] = 0;
            indices[indexIdx++] = i + 1;
            indices[indexIdx++] = i + 2;
        }
        indices[indexIdx++] = 0; // Center to last section
        indices[indexIdx++] = NUM_VERTICES - 1;
        indices[indexIdx++] = 1; // Center to first section

        Mesh msh = new Mesh();
        msh.vertices = vertices;
        msh.uv = uv;
        msh.triangles = indices;

        meshFilter.mesh = msh;
    }
}

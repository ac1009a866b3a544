/*
 * Draws a shadow as a strip mesh that bends along the terrain under this object. Start builds
 * fixed UVs and triangles for numQuads columns. Each LateUpdate recomputes vertex positions from
 * terrain heights, and each column's alpha from the gap between the object and the ground.
 */
using UnityEngine;

public class TerrainShadowMesh : MonoBehaviour
{
    private Terrain2D _terrain;

    public MeshRenderer meshRenderer;
    public MeshFilter meshFilter;
    public Texture texture;

    public Vector2 offset = Vector2.zero;

    public Vector2 size = new Vector2(1f, 1f);

    public int numQuads = 4;

    public float opacity = 0.8f;

    public float decay = 0.3f;

    private void Start()
    {
        _terrain = Terrain2D.GetTerrain2D();

        // Quads share edges, so numQuads + 1 vertex pairs are needed; the default of 4 gives 10
        // vertices and 24 indices.
        Vector3[] vertices = new Vector3[(numQuads + 1) * 2];
        Vector2[] uv = new Vector2[vertices.Length];
        Color[] colors = new Color[vertices.Length];
        int[] indices = new int[numQuads * 6];

        for (int i = 0; i <= numQuads; i++)
        {
            float t = ((float)i) / (float)(numQuads);
            uv[i * 2] = new Vector2(t, 0f);
            uv[i * 2 + 1] = new Vector2(t, 1f);
        }

        for (int i = 0; i < numQuads; i++)
        {
            int idx = i * 6;
            int j = i * 2;
            indices[idx] = j;
            indices[idx + 1] = j + 2;
            indices[idx + 2] = j + 1;
            indices[idx + 3] = j + 2;
            indices[idx + 4] = j + 3;
            indices[idx + 5] = j + 1;
        }

        Mesh msh = new Mesh();
        msh.vertices = vertices;
        msh.uv = uv;
        msh.colors = colors;
        msh.triangles = indices;

        meshFilter.mesh = msh;

        meshRenderer.material.mainTexture = texture;
    }

    private void LateUpdate()
    {
        // Resetting local position and rotation makes transform.position the parent's position, so
        // the vertices below are placed relative to the parent and the shadow does not tilt.
        transform.localPosition = Vector3.zero;
        transform.rotation = Quaternion.identity;

        Mesh msh = meshFilter.mesh;
        Vector3[] vertices = msh.vertices;
        Color[] colors = msh.colors;

        Vector2 offsetFrom = offset - size * 0.5f;
        float start = transform.position.x + offsetFrom.x;
        float sizeX = size.x / numQuads;

        for (int i = 0; i <= numQuads; i++)
        {
            float localX = sizeX * i;
            float x = start + localX;
            float adjustedY = _terrain.GetHeight(x);
            float relativeToY = adjustedY - transform.position.y;

            float posX = offsetFrom.x + localX;
            float posY = relativeToY + offsetFrom.y;
            float posYSize = relativeToY + offsetFrom.y + size.y;
            // relativeToY is negative when the ground is below, so alpha drops with height;
            // opacity 0.8, decay 0.3 and ground 1 unit below give 0.5.
            float alpha = Mathf.Clamp(opacity + relativeToY * decay, 0f, 1f);

            int idx = i * 2;
            vertices[idx] = new Vector3(posX, posY, 0f);
            vertices[idx + 1] = new Vector3(posX, posYSize, 0f);
            colors[idx] = new Color(1f, 1f, 1f, alpha);
            colors[idx + 1] = new Color(1f, 1f, 1f, alpha);
        }

        msh.vertices = vertices;
        msh.colors = colors;
        // Bounds are recomputed because the vertices move every frame.
        msh.RecalculateBounds();
    }
}

/*
 * Draws a sprite as a mesh whose material samples the game render texture, tinted with the water
 * colour. Update steps through sprites every 0.05 s, rebuilding the mesh from the new sprite's
 * geometry. Each frame it also fills uv2 with each vertex's world position as a fraction of the
 * screen size, so the shader can read the screen at that point.
 */
using UnityEngine;

public class WaterSpriteRefraction : MonoBehaviour
{
    public MeshFilter meshFilter;
    public MeshRenderer meshRenderer;
    public Sprite sprite;
    public Sprite[] sprites;

    private Color _color = Color.white;

    public Color color
    {
        set
        {
            _color = value;
            // Writes to the renderer's own material copy, so other users of the material keep
            // their colour.
            meshRenderer.material.SetColor("_Color", value);
        }
        get
        {
            return _color;
        }
    }

    private float _elapsed;
    private int index;

    private float screenHeightInv;
    private float screenWidthInv;

    void Start()
    {
        screenHeightInv = 1.0f / (Camera.main.orthographicSize * 2.0f);
        // Update recomputes both values every frame before use, so camera size changes are picked
        // up.
        screenWidthInv = screenHeightInv * Camera.main.aspect;

        GameCamera gameCamera = GameCamera.instance;
        RenderTexture gameTexture = gameCamera.GetGameRenderTexture();

        Material m = meshRenderer.material;
        m.SetTexture("_MainTex", sprite.texture);
        m.SetTexture("_ScreenTexture", gameTexture);

        color = Water2D.GetWater2D().waterColor;
        meshRenderer.material.SetColor("_Color", color);

        Mesh mesh = new Mesh();
        meshFilter.mesh = mesh;

        BuildMesh();
    }

    void Update()
    {
        _elapsed += Time.deltaTime;

        if (_elapsed >= 0.05f)
        {
            _elapsed = 0;

            sprite = sprites[index];
            // With three sprites the sequence is 0, 1, 2, 0, giving 20 frames per second.
            index = (index + 1) % sprites.Length;

            if (sprite)
            {
                BuildMesh();
                meshRenderer.material.SetTexture("_MainTex", sprite.texture);
            }
        }

        if (sprite)
        {
            // Rebuild mesh if needed
            Mesh mesh = meshFilter.mesh;
            // A sprite whose vertex or triangle count differs from the mesh would leave the uv2
            // arrays the wrong length, so the mesh is rebuilt first.
            if (sprite.vertices.Length != mesh.vertices.Length || sprite.triangles.Length != mesh.triangles.Length)
            {
                BuildMesh();
            }

            // Update uv depending on position if needed

            // Compute height
            float screenHeight = Camera.main.orthographicSize * 2.0f;
            screenHeightInv = 1.0f / screenHeight;

            float screenWidth = Camera.main.aspect * screenHeight;
            screenWidthInv = 1.0f / screenWidth;

            Vector3[] vertices = mesh.vertices;
            Vector2[] uv2 = mesh.uv2;
            for (int i = 0; i < vertices.Length; ++i)
            {
                Vector3 v = mesh.vertices[i];
                Vector3 tv = transform.TransformPoint(v);
                // Example: a 10-unit-high screen at 16/9 is 17.78 wide, so a vertex at world
                // (8.89, 5) gets uv2 (0.5, 0.5).
                uv2[i] = new Vector2(tv.x * screenWidthInv, tv.y * screenHeightInv);
            }
            mesh.uv2 = uv2;
        }
    }

    void BuildMesh()
    {
        if (sprite)
        {
            Mesh mesh = meshFilter.mesh;
            // Clearing first lets a sprite with fewer vertices be assigned while the old triangles
            // still point past its end.
            mesh.Clear();

            Vector3[] vertices = new Vector3[sprite.vertices.Length];
            for (int i = 0; i < vertices.Length; ++i)
            {
                vertices[i] = sprite.vertices[i];
            }

            Vector2[] uvs = new Vector2[sprite.uv.Length];
            for (int i = 0; i < uvs.Length; ++i)
            {
                uvs[i] = sprite.uv[i];
            }

            int[] triangles = new int[sprite.triangles.Length];
            for (int i = 0; i < triangles.Length; ++i)
            {
                triangles[i] = sprite.triangles[i];
            }

            mesh.vertices = vertices;
            mesh.uv = uvs;
            // Zeroed to match the vertex count; Update fills in the screen positions.
            mesh.uv2 = new Vector2[uvs.Length];
            mesh.triangles = triangles;
        }
    }
}

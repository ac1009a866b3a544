/*
 * Keeps a list of hole marks placed on the scrolling terrain and draws them all as one mesh whose
 * strips bend to follow terrain height. The Add methods append a mark and flag a rebuild.
 * LateUpdate scrolls every mark's x by the terrain speed. On a flagged frame it drops marks left
 * of the terrain's minimum x and rebuilds vertices, UVs and triangles; on other frames it only
 * shifts the existing vertices left.
 */
using System.Collections.Generic;
using UnityEngine;

public class TerrainMarkMesh : MonoBehaviour
{
    /// <summary>
    /// One placed mark: its sprite, its x relative to this object (scrolled every frame), a
    /// vertical offset, and how many quads its strip is split into, which sets how closely it
    /// follows the terrain slope.
    /// </summary>
    private class TerrainMark
    {
        public Sprite sprite;
        public float positionX;
        public float offsetY;
        public int numQuads;
    }

    public Terrain2D terrain;
    public MeshRenderer meshRenderer;
    public MeshFilter meshFilter;
    public Texture2D texture;
    public List<Sprite> bulletHoles;
    public List<Sprite> bombHoles;
    public List<Sprite> bigBombHoles;

    private List<TerrainMark> _marks = new List<TerrainMark>();
    private bool _reallocMesh;

    private void LateUpdate()
    {
        // On update vertices position
        // Optimization: the next lines could be avoided only if there was a shader that applied horizontal movement

        float horizontalMovement = terrain.terrainSpeed * Time.deltaTime;

        for (int i = 0; i < _marks.Count; i++)
        {
            TerrainMark mark = _marks[i];
            // Positions keep scrolling even on frames without a rebuild, so the next rebuild
            // places each mark where its shifted vertices already were.
            mark.positionX -= horizontalMovement;
        }

        // If necessary, it will realloc and recreate the mesh regardless if it is in the viewport or not
        // Optimization: it could be restricted to the viewport

        if (_reallocMesh)
        {
            // We remove the items outside the viewport, hence avoiding Vector3[]/Vector2[]/int[] insanely growing

            _marks.RemoveAll(x => x.positionX < terrain.GetMinX());

            int numVertices = 0;
            int numIndices = 0;

            for (int markIdx = 0; markIdx < _marks.Count; markIdx++)
            {
                TerrainMark mark = _marks[markIdx];
                // A strip of numQuads quads shares edge vertex pairs, giving numQuads + 1 pairs
                // and 6 indices per quad; a bomb hole with 8 quads adds 18 vertices and 48
                // indices.
                numVertices += (mark.numQuads + 1) * 2;
                numIndices += mark.numQuads * 6;
            }

            if (numVertices == 0) // Empty mesh
            {
				meshFilter.mesh = null;
            }
            else
            {
                Vector3[] vertices = new Vector3[numVertices];
                Vector2[] uv = new Vector2[vertices.Length];
                int[] indices = new int[numIndices];

                int vertexIdx = 0;
                int elementIdx = 0;

                for (int markIdx = 0; markIdx < _marks.Count; markIdx++)
                {
                    TerrainMark mark = _marks[markIdx];

                    // Marks are centred on their position, so offset is the bottom-left corner,
                    // half the sprite size left of and below (positionX, offsetY); start is that
                    // left edge in world x, used for height sampling.
                    Vector2 offset = new Vector2(mark.positionX, mark.offsetY) - (Vector2)(mark.sprite.bounds.size * 0.5f);
                    float start = transform.position.x + offset.x;
                    float sizeX = mark.sprite.bounds.size.x / mark.numQuads;

                    Rect textureRect = mark.sprite.textureRect;
                    // The sprite's texture rect is converted to normalised UV. textureSize holds
                    // the max corner, so sizeTx is the UV width of one quad column.
                    Vector2 texturePosition = new Vector2(textureRect.min.x * mark.sprite.texture.texelSize.x, textureRect.min.y * mark.sprite.texture.texelSize.y);
                    Vector2 textureSize = new Vector2(textureRect.max.x * mark.sprite.texture.texelSize.x, textureRect.max.y * mark.sprite.texture.texelSize.y);
                    float sizeTx = (textureSize.x - texturePosition.x) / mark.numQuads;

                    for (int i = 0; i <= mark.numQuads; i++)
                    {
                        // The last pass writes only the closing vertex pair, because each quad's
                        // indices reach into the next pair (vertexIdx + 2 and + 3).
                        if (i != mark.numQuads)
                        {
                            indices[elementIdx++] = vertexIdx;
                            indices[elementIdx++] = vertexIdx + 1;
                            indices[elementIdx++] = vertexIdx + 2;
                            indices[elementIdx++] = vertexIdx + 2;
                            indices[elementIdx++] = vertexIdx + 1;
                            indices[elementIdx++] = vertexIdx + 3;
                        }

                        float localX = sizeX * i;
                        float x = start + localX;
                        // Each column's bottom sits at the terrain height sampled at its world x,
                        // and its top is one sprite height above, so the strip bends with the
                        // ground.
                        float adjustedY = terrain.GetHeight(x);
                        float relativeToY = adjustedY - transform.position.y;

                        float posX = offset.x + localX;
                        float posY = relativeToY + offset.y;
                        float posYSize = relativeToY + offset.y + mark.sprite.bounds.size.y;
                        vertices[vertexIdx] = new Vector3(posX, posY, 0f);
                        uv[vertexIdx] = new Vector2(texturePosition.x + sizeTx * i, texturePosition.y);

                        vertices[vertexIdx + 1] = new Vector3(posX, posYSize, 0f);
                        uv[vertexIdx + 1] = new Vector2(texturePosition.x + sizeTx * i, textureSize.y);

                        vertexIdx += 2;
                    }

                    Mesh msh = meshFilter.mesh;
                    // Clear runs before the arrays are assigned, so the new vertex array can
                    // differ in size from the old one without the old triangle indices going out
                    // of range.
                    msh.Clear();
                    msh.vertices = vertices;
                    msh.uv = uv;
                    msh.triangles = indices;

                    meshFilter.mesh = msh;

                    // Optimization: do not update everytime (adding a check outside the each)
                    meshRenderer.material.mainTexture = texture;
                }
            }

			_reallocMesh = false;
        }
        else if (meshFilter.mesh != null && meshFilter.mesh.vertices != null)
        {
            // When there is no rebuild, the vertices move left by the same distance the marks
            // moved, which keeps the mesh and the mark positions in step.
            Mesh msh = meshFilter.mesh;

            Vector3[] verts = msh.vertices;
            for (int i = 0; i < verts.Length; i++)
            {
                verts[i] = verts[i] - new Vector3(horizontalMovement, 0f, 0f);
            }
            msh.vertices = verts;
        }
    }

    public void AddBulletHole(float x, float offsetY = 0f)
    {
        // With int bounds, Random.Range excludes the upper bound, so any sprite in the list can be
        // chosen.
        Sprite sprite = bulletHoles[Random.Range(0, bulletHoles.Count)];

        TerrainMark mark = new TerrainMark();
        mark.sprite = sprite;
        mark.positionX = x;
        mark.offsetY = offsetY;
        mark.numQuads = 1;

        _marks.Add(mark);

        _reallocMesh = true;
    }

    public void AddBombHole(float x, float offsetY = 0f)
    {
        Sprite sprite = bombHoles[Random.Range(0, bombHoles.Count)];

        TerrainMark mark = new TerrainMark();
        mark.sprite = sprite;
        mark.positionX = x;
        mark.offsetY = offsetY;
        // Eight quads let a bomb hole bend over the terrain more finely than a one-quad bullet
        // hole.
        mark.numQuads = 8;

        _marks.Add(mark);

        _reallocMesh = true;
    }

    public void AddBigBombHole(float x, float offsetY = 0f)
    {
        Sprite sprite = bigBombHoles[Random.Range(0, bigBombHoles.Count)];

        TerrainMark mark = new TerrainMark();
        mark.sprite = sprite;
        mark.positionX = x;
        mark.offsetY = offsetY;
        mark.numQuads = 12;

        _marks.Add(mark);

        _reallocMesh = true;
    }
}

/*
 * Simulates a scrolling 2D water surface from 20 linked nodes spanning the camera width plus 2
 * units on each side. Each frame every node bobs on a sine wave with its own phase and drifts left
 * at waterSpeed. Nodes that fall more than a step past the left edge are recycled to the right
 * end. The node positions rebuild the mesh (a top row at the nodes and a flat bottom row), the
 * surface line and the polygon collider. GetHeight and GetAngle sample the surface for other
 * objects, so Start must have run before they give live values.
 */
using System.Collections.Generic;
using UnityEngine;

public class Water2D : MonoBehaviour
{
    /// <summary>
    /// The left and right links are kept up to date, but every lookup here goes through the list
    /// index.
    /// </summary>
    private class WaterNode
    {
        public WaterNode leftNode;
        public WaterNode rightNode;
        public float frequency;
        public Vector2 position;
    }

    /// <summary>
    /// The mesh stores the top row at indices 0..19 and the bottom row at 20..39.
    /// </summary>
    private const int NODE_COUNT = 20;

    public bool isUpdateEnabled = true;
    public bool waterDynamicColor;

    public float tideAmplitude = 0.1f;
    public float waterSpeed = 2;
    public float distanceFromMinTerrainHeight = 0.1f;

    public Color waterColor = new Color(0.05f, 0.54f, 0.76f);
    public float waterLineOpacity = 0.5f;

    public bool waterLineDraw = true;

    public float waterHeight
    {
        get
        {
            return _waterHeight;
        }
    }

    /// <summary>
    /// Stays 2.1 until Start replaces it with the terrain minimum height minus
    /// distanceFromMinTerrainHeight.
    /// </summary>
    private float _waterHeight = 2.1f;

    public PolygonCollider2D waterCollider;
    public MeshFilter waterMeshFilter;
    public MeshRenderer waterMeshRenderer;
    public LineRenderer waterLineRenderer;

    private float _minX;
    private float _maxX;
    private float _stepX;
    /// <summary>
    /// Converts an x distance into a node-step count for both index lookup and interpolation.
    /// </summary>
    private float _stepXInv;
    /// <summary>
    /// _stepU and _stepV turn world x and y into fractions of the screen width and height, used to
    /// sample _ScreenTexture.
    /// </summary>
    private float _stepU;
    private float _stepV;

    private Color _waterDarkColor;
    private Color _waterLightColor;

    private List<WaterNode> _nodes;

    private Mesh _mesh;

    public static Water2D GetWater2D()
    {
        // Searches by tag on every call; each caller here calls it once in Start.
        return GameObject.FindWithTag("Water").GetComponent<Water2D>();
    }

    private void Start()
    {
        _waterHeight = Terrain2D.GetTerrain2D().terrainMinHeight - distanceFromMinTerrainHeight;

        float orthoSizeVer = Camera.main.orthographicSize * 2;
        float orthoSizeHor = Camera.main.aspect * orthoSizeVer;

        _minX = -2;
        _maxX = orthoSizeHor + 2;

        // Example: orthographicSize 5 and aspect 16/9 give a height of 10 and a width of 17.78, so
        // x runs from -2 to 19.78 with _stepX = 21.78 / 19 ≈ 1.146.
        _stepX = (_maxX - _minX) / (float)(NODE_COUNT - 1);
        _stepXInv = 1.0f / _stepX;

        _stepU = 1.0f / orthoSizeHor;
        _stepV = 1.0f / orthoSizeVer;

        _nodes = new List<WaterNode>(NODE_COUNT);
        waterLineRenderer.positionCount = NODE_COUNT;

        waterColor = GameManager.instance.stage.parallax.waterColor;
        UpdateWaterColors();

        for (int i = 0; i < NODE_COUNT; ++i)
        {
            WaterNode node = new WaterNode();
            node.position = new Vector2(_minX + _stepX * i, waterHeight);
            // Node i starts at phase 0.1·i cycles, so neighbours are a tenth of a wave apart and
            // the strip covers almost two waves.
            node.frequency = 2.0f * i / (float)NODE_COUNT;
            node.rightNode = null;

            if (i > 0)
            {
                WaterNode n = _nodes[i - 1];
                n.rightNode = node;
                node.leftNode = n;
            }

            _nodes.Add(node);
        }

        // Fill vertex array
        Vector3[] vertices = new Vector3[2 * NODE_COUNT];
        Vector2[] uv = new Vector2[2 * NODE_COUNT];
        // Left zeroed here; UpdateMesh fills it on the first Update.
        Vector2[] uv2 = new Vector2[2 * NODE_COUNT];
        Color[] colors = new Color[2 * NODE_COUNT];

        for (int i = 0; i < NODE_COUNT; ++i)
        {
            WaterNode node = _nodes[i];
            vertices[i] = new Vector3(node.position.x, node.position.y, 0);
            // Start puts the bottom row at y 0; UpdateMesh later places it at -0.5.
            vertices[i + NODE_COUNT] = new Vector3(node.position.x, 0, 0);
            uv[i + NODE_COUNT] = new Vector2(node.position.x * _stepU, 0);
            colors[i] = _waterLightColor;
            colors[i + NODE_COUNT] = _waterDarkColor;
        }

        // Fill triangle indices
        int[] triangles = new int[(NODE_COUNT - 1) * 6];
        // Each gap becomes a quad of two triangles. For i = 0 they are (0, 20, 1) and (20, 21, 1):
        // top-left, bottom-left, top-right and bottom-left, bottom-right, top-right.
        for (int i = 0; i < NODE_COUNT - 1; ++i)
        {
            int index = i * 6;

            triangles[index] = i;
            triangles[index + 1] = i + NODE_COUNT;
            triangles[index + 2] = i + 1;

            triangles[index + 3] = i + NODE_COUNT;
            triangles[index + 4] = i + 1 + NODE_COUNT;
            triangles[index + 5] = i + 1;
        }

        _mesh = new Mesh();
        _mesh.vertices = vertices;
        _mesh.uv = uv;
        _mesh.uv2 = uv2;
        _mesh.colors = colors;
        _mesh.triangles = triangles;

        waterMeshFilter.mesh = _mesh;

        UpdateCollider();

        GameCamera gameCamera = GameCamera.instance;
        RenderTexture gameTexture = gameCamera.GetGameRenderTexture();

        // Reading .material gives this renderer its own material copy, so the screen texture is
        // set only for this water.
        Material m = waterMeshRenderer.material;
        m.SetTexture("_ScreenTexture", gameTexture);
    }

    private void Update()
    {
        if (!isUpdateEnabled)
            return;

        // The speed is negative, so subtracting frequencyPlus advances the phase. With the
        // defaults that is (2 + 2.5) · 0.1 · 0.5 = 0.225 cycles per second.
        float speed = -(waterSpeed + 2.5f) * tideAmplitude * 0.5f;
        float frequencyPlus = Time.deltaTime * speed;
        int numOld = 0;
        for (int i = 0; i < _nodes.Count; ++i)
        {
            WaterNode node = _nodes[i];
            node.frequency -= frequencyPlus;

            Vector2 pos = node.position;
            pos.x -= Time.deltaTime * waterSpeed;
            pos.y = waterHeight + Mathf.Sin(Mathf.PI * 2 * node.frequency) * tideAmplitude;

            // Such a node keeps its old position this frame. Because all nodes move together and
            // stay sorted by x, the counted nodes are the first numOld in the list.
            if (pos.x < _minX - _stepX)
            {
                // swap node position with last node on the list
                numOld++;
            }
            else
            {
                node.position = pos;
            }
        }

        // Swap node in first position with last node on back, if any node becomes behind x-min
        for (int i = 0; i < numOld; ++i)
        {
            WaterNode n = _nodes[0];                    // get leftmost node
            WaterNode lastNode = _nodes[_nodes.Count - 1];  // get rightmost node

            // The recycled node is placed one step right of the current last node, at rest height,
            // and keeps its phase. Example: with the last node at 19.0 and a step of 1.146, it
            // lands at 20.146.
            n.position = new Vector2(lastNode.position.x + _stepX, waterHeight);
            _nodes.RemoveAt(0);
            _nodes.Add(n);

            // Update neighbours relationship
            n.leftNode = lastNode;
            n.rightNode = null;
            lastNode.rightNode = n;
        }

        if (waterDynamicColor)
        {
            UpdateWaterColors();
            // Relies on the same top-row/bottom-row index layout built in Start.
            Color[] colors = _mesh.colors;
            for (int i = 0; i < _nodes.Count; ++i)
            {
                colors[i] = _waterLightColor;
                colors[i + _nodes.Count] = _waterDarkColor;
            }
            _mesh.colors = colors;
        }

        UpdateMesh();
        UpdateCollider();
    }

    private void UpdateMesh()
    {
        Vector3[] vertices = _mesh.vertices;
        Vector2[] uv = _mesh.uv;
        Vector2[] uv2 = _mesh.uv2;

        for (int i = 0; i < _nodes.Count; ++i)
        {
            WaterNode n = _nodes[i];
            Vector3 pos = n.position;
            vertices[i] = pos;
            // The bottom row stays flat at y -0.5 whatever the waves do.
            vertices[i + _nodes.Count] = new Vector3(pos.x, -0.5f, 0);
            Vector2 u = new Vector2(n.position.x * _stepU, n.position.y * _stepV);
            // Both uv2 rows take the screen fraction of the top node, while uv keeps that fraction
            // only for the top row and uses v = 0 for the bottom.
            uv[i] = uv2[i] = uv2[i + _nodes.Count] = u;
            uv[i + _nodes.Count] = new Vector2(n.position.x * _stepU, 0);
            // z of -1 places the surface line in front of the mesh.
            waterLineRenderer.SetPosition(i, new Vector3(n.position.x, n.position.y, -1.0f));
        }

        _mesh.vertices = vertices;
        _mesh.uv = uv;
        _mesh.uv2 = uv2;
    }

    private void UpdateCollider()
    {
        // Add additional points for bottom edge
        Vector2[] vertices = new Vector2[_nodes.Count + 9];
        for (int i = 0; i < _nodes.Count; ++i)
        {
            WaterNode n = _nodes[i];
            vertices[i] = n.position;
        }
        // The path runs along the surface from left to right. It then extends 20 units past the
        // right edge at the last node's height, drops to y 0, runs back along y 0 through points
        // at the quarters of the span, and extends 20 units past the left edge at the first node's
        // height.
        vertices[_nodes.Count] = new Vector2(_maxX + 20f, _nodes[_nodes.Count - 1].position.y);
        vertices[_nodes.Count + 1] = new Vector2(_maxX + 20f, 0);
        vertices[_nodes.Count + 2] = new Vector2(_maxX, 0);
        vertices[_nodes.Count + 3] = new Vector2(Mathf.Lerp(_minX, _maxX, 0.25f), 0);
        vertices[_nodes.Count + 4] = new Vector2(Mathf.Lerp(_minX, _maxX, 0.5f), 0);
        vertices[_nodes.Count + 5] = new Vector2(Mathf.Lerp(_minX, _maxX, 0.75f), 0);
        vertices[_nodes.Count + 6] = new Vector2(_minX, 0);
        vertices[_nodes.Count + 7] = new Vector2(_minX - 20f, 0);
        vertices[_nodes.Count + 8] = new Vector2(_minX - 20f, _nodes[0].position.y);

        waterCollider.SetPath(0, vertices);
    }

    public void UpdateWaterColors()
    {
        // The bottom row gets half brightness at 0.90 alpha and the top row full colour at 0.59
        // alpha. For the default (0.05, 0.54, 0.76), the dark colour is (0.025, 0.27, 0.38).
        _waterDarkColor = new Color(waterColor.r * 0.5f, waterColor.g * 0.5f, waterColor.b * 0.5f, 0.90f);
        _waterLightColor = new Color(waterColor.r, waterColor.g, waterColor.b, 0.59f);

        Color wlc = waterColor;
        wlc.a = waterLineOpacity;
        waterLineRenderer.startColor = wlc;
        waterLineRenderer.endColor = wlc;
    }

    private int GetLeftNodeIndex(float x)
    {
        // Measured from the first node's current x, not _minX, because the nodes drift. Example:
        // first node at -1.5, step 1.146, x = 2 gives floor(3.5 · 0.873) = 3.
        return Mathf.Clamp(Mathf.FloorToInt((x - _nodes[0].position.x) * _stepXInv), 0, _nodes.Count - 1);
    }

    public float GetHeight(float x)
    {
        // Before Start has built the nodes, callers get the rest height.
        if (_nodes == null)
            return waterHeight;

        if (x <= _minX)
            return _nodes[0].position.y;

        // Returning here for the last step keeps the floor index at or below Count - 2, so
        // leftIndex + 1 stays in range.
        if (x >= _nodes[_nodes.Count - 1].position.x - _stepX)
            return _nodes[_nodes.Count - 1].position.y;

        int leftIndex = GetLeftNodeIndex(x);
        WaterNode leftNode = _nodes[leftIndex];
        WaterNode rightNode = _nodes[leftIndex + 1];

        // The fraction runs 0..1 across one step. Example: x 0.573 past the left node with a 1.146
        // step gives t = 0.5, the midpoint height.
        float t = (x - leftNode.position.x) * _stepXInv;
        return Mathf.Lerp(leftNode.position.y, rightNode.position.y, t);
    }

    /// <summary>
    /// Unlike GetHeight, this reads _nodes without a null check, so Start must have run first.
    /// </summary>
    public float GetAngle(float x)
    {
        if (x <= _minX)
            return 0;

        if (x >= _nodes[_nodes.Count - 1].position.x - _stepX)
            return 0;

        int leftIndex = GetLeftNodeIndex(x);
        WaterNode leftNode = _nodes[leftIndex];
        WaterNode rightNode = _nodes[leftIndex + 1];

        Vector2 dir = rightNode.position - leftNode.position;
        // The unsigned angle from +x, 0..180, so up and down slopes of the same steepness return
        // the same value.
        return Vector2.Angle(Vector2.right, dir);
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = new Color(0.0f, 0.0f, 1.0f, 0.1f);
        // The box is 100 wide and centred at half the water height, so it covers y 0 to
        // waterHeight.
        Gizmos.DrawCube(new Vector3(CameraExtension.GetOrtographicSizeWidth(Camera.main), waterHeight * 0.5f, 0.0f), new Vector3(100, waterHeight, 0.0f));
    }
}

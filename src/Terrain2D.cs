/*
 * Scrolls a band of 31 linked terrain nodes, spaced one step apart, leftward at terrainSpeed each
 * frame. Nodes that drift past the left edge move to the right end and take heights along the
 * current hill. NextHill picks each hill's length and rise at random, within height limits that
 * Awake derives from the camera aspect. After every move, UpdateMesh rewrites the two-layer mesh
 * and UpdateCollider rebuilds the polygon and edge colliders from the node positions. Other
 * scripts read the surface through GetHeight and sink it with addSubsidance, and both act on the
 * same node list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Terrain2D : MonoBehaviour
{
    public TerrainMarkMesh terrainMarkMesh;

    public PolygonCollider2D polygonCollider;
    public EdgeCollider2D edgeCollider;
    public MeshFilter terrainMeshFilter;
    [HideInInspector]
    public Texture texture;

    public bool isUpdateEnabled = true;
    public float terrainSpeed = 3f;

    [Header("Height from 21/9 to 4/3")]
    public RangeFloat terrainMinHeightRange = new RangeFloat(1.15f, 2.65f);
    public float terrainAmplitudeHeight = 1.5f;
    private float _terrainMaxHeight = 3.5f;
    public float terrainMaxHeight { get { return _terrainMaxHeight; } }

    private float _terrainMinHeight = 2f;
    public float terrainMinHeight { get { return _terrainMinHeight; } }

    public Color terrainColor = Color.blue;

    private float _minX;
    private float _maxX;
    private float _stepX;
    private float _stepXInv;
    /// <summary>
    /// _distance sums all travel since start; _deltaDistance holds only the last scrolling frame's
    /// travel and keeps its value on frames where Update returns early.
    /// </summary>
    private float _distance;
    public float distance { get {  return _distance; } }
    private float _deltaDistance;
    public float deltaDistance { get {  return _deltaDistance; } }

    public float terrainMinHillLength = 10f;
    public float terrainMaxHillLength = 20f;
    /// <summary>
    /// Current hill: the position it starts from, its length along x, its rise from the start
    /// height, and how far the terrain has scrolled since NextHill set it.
    /// </summary>
    private float _hillLength;
    private float _hillHeight;
    private float _hillTravelled;
    private Vector2 _hillStartPoint;
    private Vector2 _uvPerUnit;

    /// <summary>
    /// One surface sample; leftNode and rightNode chain neighbours so addSubsidance can walk
    /// outward, and subsidance records how far the node has been lowered since it was last placed.
    /// </summary>
    private class TerrainNode
    {
        public TerrainNode leftNode;
        public TerrainNode rightNode;
        public Vector2 position;
        public Vector2 uv;
        public float subsidance;
    }
    /// <summary>
    /// Kept ordered left to right by x; Update recycles entries from index 0 to the end.
    /// </summary>
    private List<TerrainNode> _nodes;

    private Mesh _mesh;

    /// <summary>
    /// Looks the terrain up by the "Terrain" tag on every call, so callers that use it in Update
    /// search each frame.
    /// </summary>
    public static Terrain2D GetTerrain2D()
    {
        return GameObject.FindWithTag("Terrain").GetComponent<Terrain2D>();
    }

    private void Awake()
	{
		float aspect = GameCamera.instance.GetCamera().aspect;

		float ASPECT_MIN = 4f / 3f;
		float ASPECT_MAX = 7f / 3f;
		
		float aspect_clamped = Mathf.Clamp(aspect, ASPECT_MIN, ASPECT_MAX);
		
		// Aspect is clamped to 4/3..7/3 (7/3 is 21:9), mapped to 0..1, then inverted so the
		// narrowest screen gives 1 and the widest 0; e.g. 16:9 gives t ≈ 0.444 and invert ≈ 0.556,
		// which selects the minimum height from terrainMinHeightRange, and the maximum is that
		// plus terrainAmplitudeHeight.
		float t = Mathf.InverseLerp(ASPECT_MIN, ASPECT_MAX, aspect_clamped);
		
		float invert = 1f - t;
		_terrainMinHeight = terrainMinHeightRange.Lerp(invert);
		_terrainMaxHeight = _terrainMinHeight + terrainAmplitudeHeight;
	}

    private void Start()
    {
        float pixelsPerUnit = 100f;

        terrainColor = GameManager.instance.stage.parallax.terrainColor;

        texture = GameManager.instance.stage.parallax.terrainTexture;

        Material terrainMaterial = GetComponent<MeshRenderer>().material;
        terrainMaterial.SetTexture("_MainTex", texture);
        Vector2 texturePixelToUV = new Vector2(1f / texture.width, 1f / texture.height);

        float height = Camera.main.orthographicSize * 2f;
        float width = Camera.main.aspect * height;
        // Step is a twentieth of the view width and the band starts five steps left of x = 0; e.g.
        // orthographic size 5 at 16:9 gives width ≈ 17.78, step ≈ 0.889, _minX ≈ -4.44 and _maxX ≈
        // 23.1.
        _stepX = width / 20f;
        _stepXInv = 1f / _stepX;
        _minX = -0.5f * _stepX * 10;
        _maxX = _minX + _stepX * 31;
        // Texture coordinates per world unit at 100 texture pixels per unit; e.g. a 512-pixel-wide
        // texture gives about 0.195 on x.
        _uvPerUnit = new Vector2(texturePixelToUV.x * pixelsPerUnit, texturePixelToUV.y * pixelsPerUnit);

        _nodes = new List<TerrainNode>(31);

        for (int i = 0; i < 31; ++i)
        {
            TerrainNode node = new TerrainNode();
            // Nodes start flat halfway between the minimum and maximum heights, with u tied to
            // world x and v fixed at 1.
            node.position = new Vector2(_minX + _stepX * i, (terrainMaxHeight + terrainMinHeight) * 0.5f);
            node.uv = new Vector2(_uvPerUnit.x * node.position.x, 1f);
            node.subsidance = 0f;
            node.rightNode = null;
            if (i > 0)
            {
                TerrainNode leftNode = _nodes[i - 1];
                leftNode.rightNode = node;
                node.leftNode = leftNode;
            }
            _nodes.Add(node);
        }

        // Must follow node creation, since NextHill starts the first hill from the last node.
        NextHill();

        // 124 vertices in two layers of 62 (31 surface points, then 31 points below them) and 360
        // indices for 30 quads per layer; positions and UVs are filled in by UpdateMesh.
        Vector3[] vertices = new Vector3[62 * 2];
        Vector2[] uv = new Vector2[vertices.Length];
        int[] triangles = new int[720 - 360];

        for (int i = 0; i < 30; ++i)
        {
            int startIndex = i * 6;
            // top
            triangles[startIndex] = i;
            triangles[startIndex + 1] = i + 31;
            triangles[startIndex + 2] = i + 1;
            triangles[startIndex + 3] = i + 31;
            triangles[startIndex + 4] = i + 1 + 31;
            triangles[startIndex + 5] = i + 1;
        }

        // The second layer's indices begin after the first layer's 180, and its vertices at 62.
        int startIndexBottom = 90 * 2;
        int startVertexBottom = 31 * 2;

        for (int i = 0; i < 30; ++i)
        {
            int startIndex = startIndexBottom + i * 6;
            // bottom
            triangles[startIndex] = startVertexBottom + i;
            triangles[startIndex + 1] = startVertexBottom + i + 31;
            triangles[startIndex + 2] = startVertexBottom + i + 1;
            triangles[startIndex + 3] = startVertexBottom + i + 31;
            triangles[startIndex + 4] = startVertexBottom + i + 1 + 31;
            triangles[startIndex + 5] = startVertexBottom + i + 1;
        }

        _mesh = new Mesh();
        _mesh.vertices = vertices;
        _mesh.uv = uv;
        _mesh.triangles = triangles;
        _mesh.bounds = new Bounds(new Vector3((_minX + _maxX) * .5f, terrainMaxHeight * 0.75f, 0f), new Vector3(_maxX - _minX, terrainMaxHeight * 1.5f, 0f));

        terrainMeshFilter.mesh = _mesh;

        UpdateMesh();
        UpdateCollider();
    }

    private void Update()
    {
        if ((terrainSpeed <= 0f) || (!isUpdateEnabled))
        { return; }

        // A new hill starts only once the previous one has been scrolled past its full length, and
        // it begins from the current last node.
        if (_hillTravelled >= _hillLength)
        {
            NextHill();
        }

        float travelDistance = Time.deltaTime * terrainSpeed;
        _hillTravelled += travelDistance;
        _distance += travelDistance;
        _deltaDistance = travelDistance;

        // Nodes whose shifted x would fall more than one step left of _minX are counted but left
        // unmoved; because the list is ordered by x, they are the first nodesNeedy entries.
        int nodesNeedy = 0;

        for (int i = 0; i < _nodes.Count; ++i)
        {
            TerrainNode node = _nodes[i];
            Vector2 nodePosition = node.position;

            nodePosition.x -= travelDistance;

            if (nodePosition.x < _minX - _stepX)
            {
                nodesNeedy++;
            }
            else
            {
                node.position = nodePosition;
            }
        }

        for (int i = 0; i < nodesNeedy; ++i)
        {
            TerrainNode node = _nodes[0];

            TerrainNode lastNode = _nodes[_nodes.Count - 1];
            float newX = lastNode.position.x + _stepX;
            // The hill start has scrolled left by _hillTravelled, so the factor is 0 at the start
            // and 1 one hill length further, and y follows a quarter sine up to start plus
            // _hillHeight; e.g. length 15 and newX 3 units past the start give factor 0.2 and y =
            // start + 0.309 × _hillHeight.
            float nodePointFactor = (newX - (_hillStartPoint.x - _hillTravelled)) / _hillLength;
            float newY = _hillStartPoint.y + Mathf.Sin(0.5f * Mathf.PI * (nodePointFactor)) * _hillHeight;
            node.position = new Vector2(newX, newY);
            // u continues from the last node rather than from world x, so the texture stays
            // continuous as the band scrolls; the recycled node's subsidence is cleared.
            node.uv = lastNode.uv + new Vector2(_uvPerUnit.x * _stepX, 0f);
            node.subsidance = 0f;
            _nodes.RemoveAt(0);
            _nodes.Add(node);
            node.leftNode = lastNode;
            node.rightNode = null;
            lastNode.rightNode = node;
        }

        UpdateMesh();
        UpdateCollider();
    }

    private void UpdateMesh()
    {
        // Reads the current arrays, overwrites all positions and UVs from the nodes and reassigns
        // them; the triangles from Start stay valid because the vertex count never changes.
        Vector3[] vertices = _mesh.vertices;
        Vector2[] uv = _mesh.uv;

        int i = 0;
        for (int j = 0; j < _nodes.Count; ++j)
        {
            TerrainNode node = _nodes[j];
            // The z = 1 layer sits 0.3 above the node and is lifted by half the recorded
            // subsidence, so it sinks half as far: a node lowered by 0.4 moves this edge down 0.2.
            Vector3 lineVertex = new Vector3(node.position.x, node.position.y + node.subsidance * 0.5f + 0.3f, 1f);
            vertices[i] = lineVertex;
            vertices[i + _nodes.Count] = new Vector3(lineVertex.x, -0.5f, 1f);
            uv[i] = new Vector2(node.uv.x, 0f);
            // v grows with height above -0.5 at the same 100 pixels per unit used horizontally.
            uv[i + _nodes.Count] = new Vector2(node.uv.x, (lineVertex.y + 0.5f) * _uvPerUnit.y);
            i++;
        }
        i = _nodes.Count * 2;
        for (int j = 0; j < _nodes.Count; ++j)
        {
            TerrainNode node = _nodes[j];
            // The z = 0 layer gets no subsidence lift, so it follows craters fully.
            Vector3 shadowVertex = new Vector3(node.position.x, node.position.y + 0.3f, 0f);
            vertices[i] = shadowVertex;
            vertices[i + _nodes.Count] = new Vector3(node.position.x, -0.5f, 0f);
            uv[i] = node.uv;
            uv[i + _nodes.Count] = new Vector2(node.uv.x, node.uv.y - (shadowVertex.y + 0.5f) * _uvPerUnit.y);
            i++;
        }

        _mesh.vertices = vertices;
        _mesh.uv = uv;
    }

    private void UpdateCollider()
    {
        // The polygon collider is built from several closed paths: a block extending 20 units past
        // each end, then surface pieces, each closed down to y = 0.
        List<Vector2[]> pathList = new List<Vector2[]>();

        TerrainNode firstNode = _nodes[0];
        TerrainNode lastNode = _nodes[_nodes.Count - 1];

        Vector2[] belowScreenPath = new Vector2[4];
        belowScreenPath[0] = new Vector2(_minX - 20f, firstNode.position.y);
        belowScreenPath[1] = new Vector2(firstNode.position.x, firstNode.position.y);
        belowScreenPath[2] = new Vector2(firstNode.position.x, 0f);
        belowScreenPath[3] = new Vector2(_minX - 20f, 0f);
        pathList.Add(belowScreenPath);

        Vector2[] afterScreenPath = new Vector2[4];
        afterScreenPath[0] = new Vector2(lastNode.position.x, lastNode.position.y);
        afterScreenPath[1] = new Vector2(_maxX + 20f, lastNode.position.y);
        afterScreenPath[2] = new Vector2(_maxX + 20f, 0f);
        afterScreenPath[3] = new Vector2(lastNode.position.x, 0f);
        pathList.Add(afterScreenPath);

        List<Vector2> path = new List<Vector2>();

        for (int j = 0; j < _nodes.Count; ++j)
        {
            TerrainNode node = _nodes[j];

            if (path.Count < 2)
            {
                path.Add(node.position);
            }
            else
            {
                Vector2 backward1 = path[path.Count - 2];
                Vector2 backward2 = path[path.Count - 1];
                Vector2 forward = node.position;

                Vector2 vectorBackward = backward2 - backward1;
                Vector2 vectorForward = forward - backward2;

                // The sign of the turn from the previous segment to the next decides whether the
                // current piece continues or is closed.
                float angle = Vector2Extension.AngleSigned(vectorBackward, vectorForward);

                if (angle >= 0f)
                {
                    // A nearly straight non-negative turn drops the middle point, thinning the
                    // outline.
                    if (angle < 0.5f)
                    {
                        path.RemoveAt(path.Count - 1);
                    }
                    path.Add(forward);
                }
                else
                {
                    // A negative turn closes the current piece at backward2, down to y = 0 and
                    // back under its first point, then starts a new piece from backward2 and
                    // forward.
                    path.Add(new Vector2(backward2.x, 0f));
                    path.Add(new Vector2(path[0].x, 0f));
                    pathList.Add(path.ToArray());
                    path.Clear();
                    path.Add(backward2);
                    path.Add(forward);
                }
            }
        }

        // Whatever remains is closed the same way if it holds at least two points.
        if (path.Count >= 2)
        {
            path.Add(new Vector2(path[path.Count - 1].x, 0f));
            path.Add(new Vector2(path[0].x, 0f));
            pathList.Add(path.ToArray());
        }

        polygonCollider.pathCount = pathList.Count;
        for (int i = 0; i < pathList.Count; ++i)
        {
            polygonCollider.SetPath(i, pathList[i]);
        }

        Vector2[] pointsEdgeCollider = new Vector2[_nodes.Count];
        for (int i = 0; i < _nodes.Count; ++i)
        {
            TerrainNode node = _nodes[i];
            // The edge collider is one open line following the nodes 0.025 below them.
            pointsEdgeCollider[i] = new Vector3(node.position.x, node.position.y - 0.025f, 0f);
        }

        edgeCollider.points = pointsEdgeCollider;
    }

    private void NextHill()
    {
        TerrainNode node = _nodes[_nodes.Count - 1];
        // Length is drawn between terrainMinHillLength and terrainMaxHillLength.
        _hillLength = UnityEngine.Random.Range(terrainMinHillLength, terrainMaxHillLength);

        float terrainAmplitude = terrainMaxHeight - terrainMinHeight;
        _hillStartPoint = node.position;

        // At or below the minimum height the hill may only rise, at or above the maximum only
        // fall, otherwise either way.
        if (_hillStartPoint.y <= terrainMinHeight)
        {
            _hillHeight = UnityEngine.Random.Range(0f, terrainAmplitude);
        }
        else if (_hillStartPoint.y >= terrainMaxHeight)
        {
            _hillHeight = UnityEngine.Random.Range(-terrainAmplitude, 0f);
        }
        else
        {
            _hillHeight = UnityEngine.Random.Range(-terrainAmplitude, terrainAmplitude);
        }

        // The end height is then kept between min + 1 and max; e.g. min 2, max 3.5 and the initial
        // start of 2.75 give a clamp range of 0.25..0.75, so the first hill ends between 3.0 and
        // 3.5.
        _hillHeight = Mathf.Clamp(_hillHeight, terrainMinHeight + 1f - _hillStartPoint.y, terrainMaxHeight - _hillStartPoint.y);

        _hillTravelled = 0f;
    }

    private int GetLeftNodeIndex(float x)
    {
        // Floors the distance from the first node in steps and clamps it to a valid index; e.g.
        // first node at -4.5, step 0.9 and x = 0 give index 5.
        return Mathf.Clamp(Mathf.FloorToInt((x - _nodes[0].position.x) * _stepXInv), 0, _nodes.Count - 1);
    }

    public float GetMinX()
    {
        return _minX;
    }

    public float GetHeight(float x)
    {
        // Before Start builds the nodes, callers get terrainMaxHeight.
        if (_nodes == null)
        { return terrainMaxHeight; }

        if (x <= _minX)
        { return _nodes[0].position.y; }

        // From one step before the last node onward, the last node's height is returned, which
        // also keeps nodeIndex + 1 in range below.
        if (x >= _nodes[_nodes.Count - 1].position.x - _stepX)
        { return _nodes[_nodes.Count - 1].position.y; }

        int nodeIndex = GetLeftNodeIndex(x);
        TerrainNode leftNode = _nodes[nodeIndex];
        TerrainNode rightNode = _nodes[nodeIndex + 1];
        float t = (x - leftNode.position.x) * _stepXInv;

        return Mathf.Lerp(leftNode.position.y, rightNode.position.y, t);
    }

    public void addSubsidance(float x, float radius)
    {
        // The clamped index always passes this check; the search then walks left through linked
        // nodes within radius of x to find the leftmost affected node.
        int nodeIndex = GetLeftNodeIndex(x);
        if (nodeIndex >= 0 && nodeIndex < _nodes.Count)
        {
            TerrainNode leftBorderNode = _nodes[nodeIndex];

            while (leftBorderNode.leftNode != null)
            {
                if (Mathf.Abs(x - leftBorderNode.leftNode.position.x) > radius)
                {
                    break;
                }
                leftBorderNode = leftBorderNode.leftNode;
            }

            TerrainNode node = leftBorderNode;

            while (node != null)
            {
                if (Mathf.Abs(x - node.position.x) > radius)
                {
                    break;
                }

                // Depth for distance d is sin((radius - d) / radius) × radius × 0.35, largest at
                // the centre: radius 1 gives 0.295 at d = 0 and 0.168 at d = 0.5.
                float sub = Mathf.Sin((radius - Mathf.Abs(x - node.position.x)) / radius) * radius * 0.35f;
                // Capped so a node at or above terrainMinHeight stops there; the amount lowered
                // also accumulates in subsidance for UpdateMesh.
                float delta = Mathf.Min(sub, node.position.y - terrainMinHeight);
                node.subsidance += delta;
                node.position = new Vector2(node.position.x, node.position.y - delta);

                node = node.rightNode;
            }
        }
    }

    private void OnDrawGizmos()
    {
        // Editor gizmos: a translucent box from y = 0 up to terrainMaxHeight, and a line at
        // terrainMinHeight.
        Gizmos.color = new Color(0.5f, 0.3f, 0.1f, 0.3f);

        Gizmos.DrawCube(new Vector3(Camera.main.GetOrtographicSizeWidth(), terrainMaxHeight * 0.5f, 0f), new Vector3(100f, terrainMaxHeight, 0f));

        Gizmos.DrawLine(new Vector3(-50f, terrainMinHeight, 0f), new Vector3(50f, terrainMinHeight, 0f));
    }
}

/*
 * Keeps an editable copy of a Unity mesh as lists of vertices, triangles and edges, and can write
 * that copy back into a Mesh. Init reads a Mesh into per-vertex records and index triples and then
 * derives the edges. The editing methods change those lists, and ProcessMesh rebuilds a Mesh from
 * them, so Init has to run before the rest. Triangles store vertex index numbers, which match list
 * positions only until vertices are removed; UpdateIndexes renumbers them. Skinning weights are
 * computed for each vertex from its two nearest bodies and stored on that vertex.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;

[Serializable]
public class MeshData : ScriptableObject {
    /// <summary>
    /// The source mesh that Init read; GetUV reads its triangle and UV arrays, so it has to stay in
    /// step with the vertex list.
    /// </summary>
    [SerializeField]
    private Mesh _mesh;

    /// <summary>
    /// Init builds these lists in the Unity mesh's vertex order, so a position in the list equals
    /// the vertex's index field until vertices are removed.
    /// </summary>
    [SerializeField]
    private List<Vertex> _vertices;

    [SerializeField]
    private List<Triangle> _triangles;

    [SerializeField]
    private List<Edge> _edges;

    public MeshData() {

    }

    public List<Vertex> vertices {
        get {
            return _vertices;
        }
    }

    public Mesh mesh {
        get {
            return _mesh;
        }
        set {
            _mesh = value;
        }
    }

    public List<Edge> edges {
        get {
            return _edges;
        }
    }

    public int vertexCount {
        get {
            return _vertices.Count;
        }
    }

    public int trianglesCount {
        get {
            return _triangles.Count;
        }
    }

    public List<Triangle> triangles {
        get {
            return _triangles;
        }
    }

    public void FlipUV() {
        for(int i = 0; i < _vertices.Count; i++) {
            var v = _vertices[i];
            v.uv = v.uv.Flip();
            _vertices[i] = v;
        }
    }

    public void SetPoint(int index, Vector3 point) {
        var v = _vertices[index];
        v.point = point;
        _vertices[index] = v;
    }

    /// <summary>
    /// Builds three edges for every triangle, so an edge shared by two triangles is added twice,
    /// once from each side. triangle1 is the first other triangle that contains both endpoints, or
    /// the default value when the edge lies on the border. The Find scans every triangle for every
    /// edge, so the cost grows with the square of the triangle count.
    /// </summary>
    public void RecalculateEdges() {
        edges.Clear();

        for(int i = 0; i < triangles.Count; i++) {
            var t = triangles[i];
            for(int vi = 0; vi < 3; vi++) {
                var e = new Edge(vertices[t[vi]], vertices[t.vertices.NextItem(vi)], t);

                e.triangle1 = triangles.Find((Triangle _t) => {
                    return _t.Contains(e.a) && _t.Contains(e.b) && _t != t;
                });
                edges.Add(e);
            }
        }
    }

    public void Init(Mesh mesh) {
        _vertices = new List<Vertex>(mesh.vertexCount);
        _triangles = new List<Triangle>(mesh.triangles.Length / 3);

        this._mesh = mesh;

        // Replaces a missing or short bone-weight array with a zeroed one of the right length, so
        // the loop below can read boneWeights[i] for every vertex.
        if(mesh.boneWeights.Length != mesh.vertexCount) {
            mesh.boneWeights = new BoneWeight[mesh.vertexCount];
        }

        // Reads uv[i] and normals[i] for each vertex, so the mesh needs UV and normal arrays as
        // long as its vertex array.
        for(int i = 0; i < mesh.vertices.Length; i++) {
            vertices.Add(new Vertex {
                index = i,
                point = mesh.vertices[i],
                uv = mesh.uv[i],
                normal = mesh.normals[i],
                boneWeight = mesh.boneWeights[i]
            });
        }

        _edges = new List<Edge>(vertices.Count);

        // Walks the flat index array three at a time. For example, [0,1,2, 2,1,3] becomes the
        // triangles (0,1,2) and (2,1,3).
        for (int triangle = 0, index = 0; index < mesh.triangles.Length; triangle++, index+= 3) {
            triangles.Add(new Triangle(
                vertices.Find(v => v.index == mesh.triangles[index]).index,
                vertices.Find(v => v.index == mesh.triangles[index + 1]).index,
                vertices.Find(v => v.index == mesh.triangles[index + 2]).index));
        }

        // Edges are rebuilt last because they read both the vertex and the triangle lists.
        RecalculateEdges();
    }

    public void Init(DynamicMesh dynamicMesh) {
        this.Init(dynamicMesh.mesh);
    }

    public Vector2 GetUVFromLocal(Vector3 point) {
        // Uses the first triangle whose corners enclose the point; the triangle then works out the
        // UV itself.
        Triangle triangle = triangles.Find(t => ColliderEditor.IsInsideTriangle(point, vertices[t[0]].point,vertices[t[1]].point,vertices[t[2]].point));
        return triangle.GetUV(point , this);
    }

    public Vector2 GetUVFromLocal(Vector3 point, Triangle triangle) {
        return triangle.GetUV(point, this);
    }

    public void AddVertex(Vertex v) {
        vertices.Add(v);
    }

    /// <summary>
    /// Mirrors each point and UV with the Flip extension, then rebuilds the triangles from the
    /// reversed flat index array. For example, [0,1,2, 2,1,3] becomes [3,1,2, 2,1,0], so every
    /// triangle's winding is reversed and the triangle order is reversed too. Edges are then
    /// rebuilt from the new triangles.
    /// </summary>
    public void Flip() {
        for(int i = 0; i < vertexCount; i++) {
            var vertex = this[i];
            vertex.point = vertex.point.Flip();
            vertex.uv = vertex.uv.Flip();
            this[i] = vertex;
        }

        int[] tris = GetTriangles();

        triangles.Clear();

        Array.Reverse(tris);

        for (int triangle = 0, index = 0; index < tris.Length; triangle++, index += 3) {
            triangles.Add(new Triangle(
                vertices.Find(v => v.index == tris[index]).index,
                vertices.Find(v => v.index == tris[index + 1]).index,
                vertices.Find(v => v.index == tris[index + 2]).index));
        }

        RecalculateEdges();
    }

    /// <summary>
    /// Removes every triangle that uses the vertex, then the vertex itself. The remaining index
    /// numbers are left as they are, so call UpdateIndexes afterwards to make them match list
    /// positions again.
    /// </summary>
    public void RemoveVertex(Vertex v) {
        triangles.RemoveAll(t => t.Contains(v));
        vertices.RemoveAll(_v => _v.index == v.index);
    }

    /// <summary>
    /// Renumbers every vertex to its list position and rewrites the matching slot in each triangle
    /// that held the old number. For example, vertices numbered [0,2,3] become [0,1,2], and the
    /// triangle (2,3,0) becomes (1,3,0) and then (1,2,0).
    /// </summary>
    public void UpdateIndexes() {
        for(int vi = 0; vi < vertices.Count; vi++) {
            var v = vertices[vi];
            var tris = triangles.FindAll(t => t.Contains(v.index));
            for(int ti = 0; ti < tris.Count; ti++) {
                if(tris[ti][0] == v.index) {
                    tris[ti].vertices[0] = vi;
                }
                else if (tris[ti][1] == v.index) {
                    tris[ti].vertices[1] = vi;
                }
                else if (tris[ti][2] == v.index) {
                    tris[ti].vertices[2] = vi;
                }
            }

            v.index = vi;
            vertices[vi] = v;
        }
    }
     
    public Vector3[] GetVertices() {
        Vector3[] res = new Vector3[vertices.Count];
        for(int i = 0; i < res.Length; i++) {
            res[i] = vertices[i].point;
        }

        return res;
    }

    public Vector2[] GetUVs() {
        Vector2[] res = new Vector2[vertices.Count];
        for(int i = 0; i < res.Length; i++) {
            res[i] = vertices[i].uv;
        }
        return res;
    }

    /// <summary>
    /// Flattens the triangles into the index layout that Unity's Mesh.triangles uses.
    /// </summary>
    public int[] GetTriangles() {
        return Triangle.UniteTriangles(triangles);
    }

    /// <summary>
    /// Finds the first triangle of the Unity mesh that holds the point, with z dropped, and blends
    /// its corner UVs by barycentric weights. Each weight is the area of the sub-triangle opposite
    /// a corner divided by the whole area. For corners (0,0),(1,0),(0,1) and the point (0.25,0.25),
    /// the weights are 0.5, 0.25 and 0.25. Returns zero when no triangle holds the point.
    /// </summary>
    public Vector2 GetUV(Vector3 point) {
        point.z = 0f;
        int[] tris = mesh.triangles;
        Vector2[] uv = mesh.uv;
        for (int t = 0; t < tris.Length; t += 3) {
            int f1 = tris[t];
            int f2 = tris[t + 1];
            int f3 = tris[t + 2];
            // Positions come from the vertex list, but the indices and UVs come from the mesh, so
            // both have to share the same vertex order.
            Vector3 v1 = vertices[f1].point;
            Vector3 v2 = vertices[f2].point;
            Vector3 v3 = vertices[f3].point;
            if (ColliderEditor.IsInsideTriangle(point, v1, v2, v3)) {
                Vector3 p1 = v1 - point;
                Vector3 p2 = v2 - point;
                Vector3 p3 = v3 - point;
                float abc = Vector3.Cross(v1 - v2, v1 - v3).magnitude;
                float alpha = Vector3.Cross(p2, p3).magnitude / abc;
                float beta = Vector3.Cross(p3, p1).magnitude / abc;
                float gamma = Vector3.Cross(p1, p2).magnitude / abc;

                return ((uv[f1] * alpha) + (uv[f2] * beta) + (uv[f3] * gamma));
            }
        }
        return Vector2.zero;
    }

    public Vector3[] GetWorldVertices(Transform parent) {
        Vector3[] worlds = new Vector3[vertices.Count];

        for(int i = 0; i < worlds.Length; i++) {
            worlds[i] = parent.TransformPoint(vertices[i].point);
        }

        return worlds;
    }

    /// <summary>
    /// Returns the vertex's stored index field, not its list position; this[Vector3] returns the
    /// list position, and the two differ until UpdateIndexes runs. Unity's Vector3 equality is
    /// approximate.
    /// </summary>
    public int GetIndex(Vector3 point) {
        var v = vertices.Find(v1 => v1.point == point);
        return (v != null) ? v.index : -1;
    }

    /// <summary>
    /// Bind poses are saved before Clear, because Clear wipes them along with the other arrays.
    /// Vertices are assigned before triangles so that the new indices fall within the new vertex
    /// count. Normals are not copied but recalculated.
    /// </summary>
    public void ProcessMesh(Mesh source) {
        var bindposes = source.bindposes;

        source.Clear();

        Vector3[] vs = new Vector3[vertexCount];
        Vector2[] uv = new Vector2[vertexCount];
        BoneWeight[] boneWeights = new BoneWeight[vertexCount];
        
        for(int i = 0; i < vertexCount; i++) {
            var v = vertices[i];
            vs[i] = v.point;
            // Writes the normalized form of the computed dynamic weights, not the boneWeight read
            // in by Init.
            boneWeights[i] = v.dynamicBoneWeight.boneWeightNormalized;
            uv[i] = v.uv;
        }

        source.vertices = vs;
        source.uv = uv;
        source.boneWeights = boneWeights;
        source.bindposes = bindposes;
        source.triangles = Triangle.UniteTriangles(triangles);

        source.RecalculateNormals();
    }

    public void ProcessMesh(DynamicMesh dynamicMesh) {
        this.ProcessMesh(dynamicMesh.mesh);
    }

    /// <summary>
    /// Compares only counts, positions in order and the flat triangle indices; UVs, normals and
    /// weights are ignored.
    /// </summary>
    public bool IsEqual(Mesh mesh) {
        if (mesh.vertexCount != vertexCount || mesh.triangles.Length != triangles.Count * 3) {
            return false;
        }
        for(int i = 0; i < vertexCount; i++) {
            if(mesh.vertices[i] != vertices[i].point) {
                return false;
            }
        }
        int[] tris = GetTriangles();
        for(int t = 0; t < tris.Length; t++) {
            if(mesh.triangles[t] != tris[t]) {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Sorts a copy of the bodies by their distance to the vertex, so the caller's list keeps its
    /// order, and the stored bone numbers are positions in that original list. Vector2.Distance
    /// drops z, so distances are measured in the XY plane. With no bodies the vertex is bound fully
    /// to bone 0, and with one body it is bound fully to that body.
    /// </summary>
    public void ComputeWeight(int vertexIndex, Transform skin, List<DynamicBody> bonesList) {
        List<DynamicBody> bones = new List<DynamicBody>(bonesList);
        var vertex = this[vertexIndex];
        Vector3 worldPoint = skin.TransformPoint(vertex.point);

        bones.Sort((DynamicBody b1, DynamicBody b2) => {
            return Vector2.Distance(worldPoint, b1.GetClosestPoint(worldPoint)).CompareTo(Vector2.Distance(worldPoint, b2.GetClosestPoint(worldPoint)));
        });

        var boneWeight = vertex.dynamicBoneWeight;

        if (bones.Count == 0) {
            boneWeight.bone[0] = 0;
            boneWeight.bone[1] = -1;
            boneWeight.bone[2] = -1;
            boneWeight.bone[3] = -1;
            boneWeight.weight[0] = 1f;
            boneWeight.weight[1] = 0f;
            boneWeight.weight[2] = 0f;
            boneWeight.weight[3] = 0f;
        }
        else if(bones.Count == 1) {
            boneWeight.bone[0] = bonesList.FindIndex(b => b == bones[0]);
            boneWeight.bone[1] = -1;
            boneWeight.bone[2] = -1;
            boneWeight.bone[3] = -1;
            boneWeight.weight[0] = 1f;
            boneWeight.weight[1] = 0f;
            boneWeight.weight[2] = 0f;
            boneWeight.weight[3] = 0f;
        }
        else {
            Vector3 p1 = bones[0].GetClosestPoint(worldPoint);
            Vector3 p2 = bones[1].GetClosestPoint(worldPoint);

            float d1 = Vector2.Distance(p1, worldPoint);
            float d2 = Vector2.Distance(p2, worldPoint);
            float w1 = 1f;
            float w2 = 0f;
            // Each bone's weight is the other bone's distance over the sum, so the nearer bone
            // weighs more. For example, d1 = 1 and d2 = 3 give w1 = 0.75 and w2 = 0.25.
            w1 = d2 / (d1 + d2);
            w2 = d1 / (d1 + d2);
            boneWeight.bone[0] = bonesList.FindIndex(b => { return b == bones[0]; });
            boneWeight.bone[1] = bonesList.FindIndex(b => { return b == bones[1]; });
            boneWeight.bone[2] = -1;
            boneWeight.bone[3] = -1;
            boneWeight.weight[0] = w1;
            boneWeight.weight[1] = w2;
            boneWeight.weight[2] = 0f;
            boneWeight.weight[3] = 0f;
        }
        vertex.dynamicBoneWeight = boneWeight;
        this[vertexIndex] = vertex;

    }

    /// <summary>
    /// Uses the same rules as ComputeWeight for every vertex, but re-sorts one shared copy of the
    /// bodies for each vertex. Before that, it turns on useAutoMass for each body's body.
    /// </summary>
    public void ComputeAllWeights(Transform skin, List<DynamicBody> bonesList) {
        List<DynamicBody> bones = new List<DynamicBody>(bonesList);
        foreach (var item in bones) {
            item.body.useAutoMass = true;
        }

        for (int i = 0; i < vertexCount; i++) {
            var vertex = this[i];
            Vector3 worldPoint = skin.TransformPoint(vertex.point);

            bones.Sort((DynamicBody b1, DynamicBody b2) => {
                return Vector2.Distance(worldPoint, b1.GetClosestPoint(worldPoint)).CompareTo(Vector2.Distance(worldPoint, b2.GetClosestPoint(worldPoint)));
            });

            var boneWeight = vertex.dynamicBoneWeight;

            if(bones.Count == 0) {
                boneWeight.bone[0] = 0;
                boneWeight.bone[1] = -1;
                boneWeight.bone[2] = -1;
                boneWeight.bone[3] = -1;
                boneWeight.weight[0] = 1f;
                boneWeight.weight[1] = 0f;
                boneWeight.weight[2] = 0f;
                boneWeight.weight[3] = 0f;
            }
            else if(bones.Count == 1) {
                boneWeight.bone[0] = bonesList.FindIndex(b => b == bones[0]);
                boneWeight.bone[1] = -1;
                boneWeight.bone[2] = -1;
                boneWeight.bone[3] = -1;
                boneWeight.weight[0] = 1f;
                boneWeight.weight[1] = 0f;
                boneWeight.weight[2] = 0f;
                boneWeight.weight[3] = 0f;
            }
            else {
                Vector3 p1 = bones[0].GetClosestPoint(worldPoint);
                Vector3 p2 = bones[1].GetClosestPoint(worldPoint);
                
                float d1 = Vector2.Distance(p1, worldPoint);
                float d2 = Vector2.Distance(p2, worldPoint);
                float w1 = 1f;
                float w2 = 0f;
                w1 = d2 / (d1 + d2);
                w2 = d1 / (d1 + d2);
                boneWeight.bone[0] = bonesList.FindIndex(b => { return b == bones[0]; });
                boneWeight.bone[1] = bonesList.FindIndex(b => { return b == bones[1]; });
                boneWeight.bone[2] = -1;
                boneWeight.bone[3] = -1;
                boneWeight.weight[0] = w1;
                boneWeight.weight[1] = w2;
                boneWeight.weight[2] = 0f;
                boneWeight.weight[3] = 0f;
            }
            vertex.dynamicBoneWeight = boneWeight;
            this[i] = vertex;
        }
    }

    public Vector3 GetWorldPoint(int i, Transform parent) {
        Vertex v = this[i];
        return (v != null) ? parent.TransformPoint(this[i].point) : Vector3.zero;
    }

    /// <summary>
    /// Indexes by list position, not by the vertex's index field.
    /// </summary>
    public Vertex this[int index] {
        get {
            return vertices[index];
        }
        set {
            vertices[index] = value;
        }
    }

    public int this[Vector3 vertex] {
        get {
            for (int i = 0; i < vertices.Count; i++) {
                if (vertices[i].point == vertex) {
                    return i;
                }
            }
            return -1;
        }
    }

    /// <summary>
    /// The new triangle is passed to Normalize together with this data before it is stored. No
    /// edges are added for it until RecalculateEdges runs.
    /// </summary>
    public Triangle AddTriangle(int a, int b, int c) {
        Triangle t = new Triangle(a, b, c);
        t.Normalize(this);
        triangles.Add(t);

        return t;
    }
}

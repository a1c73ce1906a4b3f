/*
 * Binds a list of body bones to a SkinnedMeshRenderer, reads UVs from a baked copy of the deformed
 * mesh, flips the skin along with its bones, and tears it at the nearest bone through prepared
 * slice instances. Initilize caches the renderer, saves bone poses while detached, attaches the
 * bones in play mode, then gives each slice piece this mesh's material, bones and decal. The
 * attached property drives bind poses: switching it on builds them from the current bone
 * transforms, and switching it off restores the bones and clears them. One static baked mesh
 * serves every instance, and GetUV rebakes it before reading. SliceMeshTriangles splits triangles
 * of mesh data along a segment.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;

[RequireComponent(typeof(SkinnedMeshRenderer))]
public class DynamicSkinnedMesh : DynamicMesh
{
    /// <summary>
    /// Pending split of one triangle: a and b are the cut points on two of its edges, and ins_a and
    /// ins_b are the positions of those edges' start vertices within the triangle.
    /// </summary>
    public class SliceJob
    {
        public Vertex a;
        public Vertex b;
        public Triangle triangle = new Triangle(true);
        public int ins_a = -1;
        public int ins_b = -2;

        public SliceJob() { }
    }

    #region Private attributes

    /// <summary>
    /// Static, so every instance bakes into and reads from the same Mesh; arrays loaded from it
    /// reflect whichever instance baked last.
    /// </summary>
    static Mesh bakedMesh;

    [SerializeField] bool _attached;

    [SerializeField] private List<DynamicBody> _bones = new List<DynamicBody>();

    SkinnedMeshRenderer _skinnedMesh;
    [SerializeField]
    List<SliceInstance> _slices;
    Transform sliceContainer;
    bool ripped;

    #endregion

    #region Public attributes

    public SkinnedMeshRenderer skinnedMesh
    {
        get
        {
            return _skinnedMesh;
        }
        private set
        {
            _skinnedMesh = value;
        }
    }

    public bool attached
    {
        get
        {
            return _attached;
        }
        set
        {
            // Only a real change does work; the field is stored either way.
            if (value != _attached)
            {
                // Going from detached to attached builds bind poses from the current bone
                // transforms; going from attached to detached puts the bones back at their saved
                // local poses and empties the renderer's bones and bind poses.
                if (!_attached)
                {
                    AttachBonesToSkin();
                }
                else
                {
                    RestoreBonePosition();
                    skinnedMesh.bones = new Transform[] { };
                    skinnedMesh.sharedMesh.bindposes = new Matrix4x4[] { };
                }
            }
            _attached = value;
        }
    }

    public List<DynamicBody> bones { get { return _bones; } set { _bones = value; } }

    public Transform rootBone { get; set; }

    public List<SliceInstance> slices
    {
        get
        {
            return _slices;
        }
    }

    [HideInInspector]
    public GameObject snippet;

    #endregion

    public override Mesh mesh
    {
        get
        {
            if (!_skinnedMesh)
            {
                return null;
            }
            return _skinnedMesh.sharedMesh;
        }
        set
        {
            _skinnedMesh.sharedMesh = value;
        }
    }

    public override Material sharedMaterial
    {
        get
        {
            return _skinnedMesh.sharedMaterial;
        }
        set
        {
            _skinnedMesh.sharedMaterial = value;
        }
    }

    private Vector3[] vertices;
    private int[] triangles;
    private Vector2[] uvs;
    private int curMat;

    public override float pixelsPerUnit
    {
        get
        {
            return base.pixelsPerUnit;
        }
        set
        {

            base.pixelsPerUnit = value;
            // Refreshes the renderer's culling bounds from the mesh after the base setter has run.
            skinnedMesh.localBounds = mesh.bounds;
        }
    }

    public override void Load()
    {
        base.Load();
    }

    public override void Initilize()
    {
        if (!_skinnedMesh)
        {
            _skinnedMesh = GetComponent<SkinnedMeshRenderer>();
        }

        // Saved only while detached, before attaching, so RestoreBonePosition has a rest pose to
        // return to later.
        if (!attached)
            SaveLocalPosition();

        // In the editor the bones stay detached; in play mode the setter binds them unless they
        // are already attached.
        if (Application.isPlaying)
            attached = true;

        base.Initilize();


        if (_slices == null)
            _slices = new List<SliceInstance>();

        // The decal is assigned after each piece's Initilize, and the material and bones before
        // it.
        foreach (SliceInstance v in slices)
        {
            foreach (SliceInstance.Piece p in v.pieces)
            {
                p.skin.GetComponent<SkinnedMeshRenderer>().sharedMaterial = skinnedMesh.sharedMaterial;
                p.skin.bones = bones;
                p.skin.Initilize();
                p.skin.decal = decal;
            }
        }

        LoadMeshArrays();
    }

    #region Public methods

    /// <summary>
    /// Copies the UV, vertex and triangle arrays from the shared baked mesh; on first use that mesh
    /// is new and empty, so all three arrays come back empty.
    /// </summary>
    void LoadMeshArrays()
    {
        if (bakedMesh == null)
        {
            bakedMesh = new Mesh();
        }
        uvs = bakedMesh.uv;
        vertices = bakedMesh.vertices;
        triangles = bakedMesh.triangles;
    }

    /// <summary>
    /// Sorts a copy of the bone list by squared distance from each rigidbody to point and slices at
    /// the nearest bone only when that squared distance is under 10, which is about 3.16 units.
    /// Once ripped is true, later calls skip the search and return true until ResetSlices clears
    /// it.
    /// </summary>
    public bool Rip(Vector2 point)
    {
        if (!ripped && bones.Count > 0)
        {
            List<DynamicBody> nearest = new List<DynamicBody>(bones);
            nearest.Sort((DynamicBody b1, DynamicBody b2) =>
            {
                return (point - b1.body.position).sqrMagnitude.CompareTo((point - b2.body.position).sqrMagnitude);
            });

            if ((nearest[0].body.position - point).sqrMagnitude < 10F)
            {
                ripped = Slice(nearest[0]);
            }
        }

        return ripped;
    }

    /// <summary>
    /// RequireComponent makes AddComponent add the SkinnedMeshRenderer as well, and Initilize
    /// fetches it before the reference is assigned again here.
    /// </summary>
    public static DynamicSkinnedMesh Create(string name)
    {
        GameObject go = new GameObject(name);
        DynamicSkinnedMesh dyno = go.AddComponent<DynamicSkinnedMesh>();
        dyno.Initilize();
        dyno.skinnedMesh = go.GetComponent<SkinnedMeshRenderer>();

        // Switches off probes, shadows and reflections, keeps skinning running offscreen, and
        // allows up to four bones per vertex.
        dyno.skinnedMesh.useLightProbes = false;
        dyno.skinnedMesh.receiveShadows = false;
        dyno.skinnedMesh.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
        dyno.skinnedMesh.reflectionProbeUsage = UnityEngine.Rendering.ReflectionProbeUsage.Off;
        dyno.skinnedMesh.updateWhenOffscreen = true;
        dyno.skinnedMesh.quality = SkinQuality.Bone4;

        return dyno;
    }

    /// <summary>
    /// Bakes the current deformed pose, moves the point into local space, drops z, and finds the
    /// first triangle that contains it. The UV is a barycentric blend in which each weight is the
    /// sub-triangle opposite a vertex divided by the whole triangle. For example, a point at the
    /// centroid gets weights of one third each, which averages the three UVs. Returns zero when no
    /// triangle contains the point.
    /// </summary>
    public override Vector2 GetUV(Vector3 point, Space space = Space.World)
    {
        if (!skinnedMesh)
        {
            Initilize();
        }
        if (!bakedMesh)
        {
            bakedMesh = new Mesh();
        }

        // Bake mesh and cache the altered mesh
        skinnedMesh.BakeMesh(bakedMesh);

        LoadMeshArrays();

        if (space == Space.World)
        {
            point = transform.InverseTransformPoint(point);
        }

        point.z = 0;

        // Algorithm for retrieval according UVs
        for (int i = 0; i < triangles.Length; i += 3)
        {
            int v_a = triangles[i];
            int v_b = triangles[i + 1];
            int v_c = triangles[i + 2];

            Vector3 p_a = vertices[v_a];
            Vector3 p_b = vertices[v_b];
            Vector3 p_c = vertices[v_c];

            if (ColliderEditor.IsInsideTriangle(point, p_a, p_b, p_c))
            {
                Vector3 PA = p_a - point;
                Vector3 PB = p_b - point;
                Vector3 PC = p_c - point;

                float area = Vector3.Cross(p_a - p_b, p_a - p_c).magnitude;
                float alpha = Vector3.Cross(PB, PC).magnitude / area;
                float beta = Vector3.Cross(PC, PA).magnitude / area;
                float gamma = Vector3.Cross(PA, PB).magnitude / area;

                return (uvs[v_a] * alpha) + (uvs[v_b] * beta) + (uvs[v_c] * gamma);
            }
        }

        return Vector2.zero;
    }

    /// <summary>
    /// In play mode this clears the bones and bind poses, returns the bones to their saved
    /// positions, applies the Flip extension to every vertex, flips the first bone, and binds
    /// again. It then reverses the whole triangle index array, which also reverses the winding of
    /// each triangle to match the changed vertices.
    /// </summary>
    public override void Flip()
    {
        base.Flip();

        if (Application.isPlaying)
        {
            Mesh m = mesh;
            ResetSkin();

            foreach (DynamicBody b in bones)
                b.RestorePosition();


            Vector3[] vertices = m.vertices;
            for (int i = 0; i < vertices.Length; i++)
            {
                Vector3 v = vertices[i];
                vertices[i] = v.Flip();
            }

            m.vertices = vertices;

            bones[0].Flip();


            AttachBonesToSkin();

            int[] triangles = m.triangles;
            Array.Reverse(triangles);

            m.triangles = triangles;
        }
    }

    public override void SetPivot(Vector3 pivot)
    {
        // Shifts the bounds center by the pivot's local position so the culling bounds follow the
        // pivot move made by the base call.
        Bounds b = skinnedMesh.localBounds;
        b.center -= transform.InverseTransformPoint(pivot);

        skinnedMesh.localBounds = b;
        base.SetPivot(pivot);
    }

    public override void SaveLocalPosition()
    {
        foreach (DynamicBody b in bones)
        {
            // The root bone is skipped in the editor but included in play mode.
            if (b.transform != rootBone || Application.isPlaying)
            {
                b.SaveLocalPosition();
            }
        }
    }


    public override void RestoreLocalPosition()
    {
        foreach (DynamicBody b in bones)
        {
            if (b.transform != rootBone || Application.isPlaying)
            {
                b.RestoreLocalPosition();
            }
        }
    }

    #endregion


    #region Private Methods

    /// <summary>
    /// Tries each slice instance in order with the bone's GameObject; the first one that succeeds
    /// disables the bone's hinges and hides this renderer.
    /// </summary>
    public bool Slice(DynamicBody bone)
    {
        for (int s = 0; s < slices.Count; s++)
        {
            if (slices[s].Slice(bone.transform.gameObject))
            {
                bone.DisableHinges();
                _skinnedMesh.enabled = false;
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Instantiate runs between DeparentAll and ParentBack; the copy is then initialized and placed
    /// under this object at zero local position and rotation.
    /// </summary>
    public DynamicSkinnedMesh CloneSkin()
    {
        DeparentAll();

        DynamicSkinnedMesh newObj = Instantiate<DynamicSkinnedMesh>(GetComponent<DynamicSkinnedMesh>());

        ParentBack();

        newObj.Initilize();
        newObj.transform.SetParent(transform);
        newObj.transform.localPosition = Vector3.zero;
        newObj.transform.localEulerAngles = Vector3.zero;

        return newObj;
    }

    public void Slice(Vector2 A, Vector2 B)
    {

    }

    public void ReturnSlice()
    {

    }

    public void CheckBoneWeights()
    {
    }

    /// <summary>
    /// Writes to sharedMesh, so every renderer using that mesh asset loses its bind poses.
    /// </summary>
    public void ResetSkin()
    {
        skinnedMesh.bones = new Transform[] { };
        skinnedMesh.sharedMesh.bindposes = new Matrix4x4[] { };
    }

    /// <summary>
    /// Each body is kinematic while its local pose is restored and is then handed back to physics.
    /// </summary>
    public void RestoreBonePosition()
    {
        foreach (DynamicBody b in bones)
        {
            b.body.isKinematic = true;
            b.RestoreLocalPosition();
            b.body.isKinematic = false;
        }
    }
    /// <summary>
    /// Undoes a rip: clears the flag, shows this renderer again, resets each bone, deactivates
    /// every slice piece's snippet and skin, and activates this object so Rip can run again.
    /// </summary>
    public void ResetSlices()
    {
        ripped = false;
        _skinnedMesh.enabled = true;

        foreach (DynamicBody b in bones)
        {
            b.reset();
        }

        for (int s = 0; s < slices.Count; s++)
        {
            SliceInstance si = slices[s];

            foreach (SliceInstance.Piece p in si.pieces)
            {
                p.snippet.gameObject.SetActive(false);
                p.skin.gameObject.SetActive(false);
            }
        }

        gameObject.SetActive(true);
    }

    /// <summary>
    /// Each bind pose is the bone's world-to-local matrix times this object's local-to-world
    /// matrix, so at bind time the skin stays where it is. The order of the bone list sets the
    /// indices that bone weights refer to.
    /// </summary>
    public void AttachBonesToSkin()
    {

        if (skinnedMesh != null && mesh != null)
        {
            Matrix4x4[] bindPoses = new Matrix4x4[bones.Count];
            Transform[] bonesTransform = new Transform[bones.Count];
            for (int i = 0; i < bonesTransform.Length; i++)
            {
                bonesTransform[i] = bones[i].transform;
                bindPoses[i] = bonesTransform[i].worldToLocalMatrix * transform.localToWorldMatrix;
            }

            mesh.bindposes = bindPoses;
            skinnedMesh.bones = bonesTransform;
            CheckBoneWeights();
        }
    }

    /// <summary>
    /// Splits the mesh data along a-b and then writes the result into this mesh.
    /// </summary>
    public void DivideTriangles(Vector2 a, Vector2 b, MeshData meshData)
    {
        SliceMeshTriangles(a, b, meshData);
        meshData.ProcessMesh(mesh);
    }

    /// <summary>
    /// Remaps bone indices 0 and 1 of every weight from positions in the renderer's bones array to
    /// positions in the bones list. A bone that is not in the list maps to 0, and indices 2 and 3
    /// are left unchanged.
    /// </summary>
    public void RecalculateBoneIndexes()
    {
        BoneWeight[] bw = mesh.boneWeights;
        for (int i = 0; i < bw.Length; i++)
        {
            int index;

            index = bones.FindIndex(_b => _b.transform == skinnedMesh.bones[bw[i].boneIndex0]);
            bw[i].boneIndex0 = (index >= 0) ? index : 0;
            index = bones.FindIndex(_b => _b.transform == skinnedMesh.bones[bw[i].boneIndex1]);
            bw[i].boneIndex1 = (index >= 0) ? index : 0;
        }
        mesh.boneWeights = bw;
    }

    /// <summary>
    /// Intersects segment a-b, taken into local space, with every edge. Each hit either reuses a
    /// vertex at the same point or adds a new one, weighted fully to the first bone of the edge's
    /// start vertex, with its UV sampled from the edge's first triangle.
    /// </summary>
    public bool SliceMeshTriangles(Vector2 a, Vector2 b, MeshData data)
    {
        data.RecalculateEdges();

        a = transform.InverseTransformPoint(a);
        b = transform.InverseTransformPoint(b);

        List<SliceJob> jobs = new List<SliceJob>(data.trianglesCount);

        for (int e = 0; e < data.edges.Count; e++)
        {
            Vector3 intersection = Vector3.zero;
            Edge edge = data.edges[e];

            int ins_a = edge.triangle0.GetIndex(edge.a);
            if (edge.GetIntersection(a, b, out intersection))
            {
                // Unity's Vector3 equality allows a small tolerance, so a cut crossing an edge
                // shared by two triangles meets the same vertex from both sides.
                int index = data.vertices.FindIndex(vp => vp.point == intersection);
                Vertex vertex;
                if (index < 0)
                {
                    BoneWeight bw = edge.a.boneWeight;
                    bw.weight0 = 1F; bw.weight1 = 0F;

                    vertex = new Vertex()
                    {
                        boneWeight = bw,
                        index = data.vertexCount,
                        point = intersection,
                        uv = data.GetUVFromLocal(intersection, edge.triangle0),
                    };

                    data.AddVertex(vertex);
                }
                else
                {
                    vertex = data[index];
                }

                {
                    // Jobs are keyed by the edge's first triangle: the first hit fills a and
                    // ins_a, and a second hit fills b and ins_b.
                    SliceJob job = jobs.Find(sb => sb.triangle == edge.triangle0);
                    if (job == null)
                        jobs.Add(new SliceJob()
                        {
                            a = vertex,
                            triangle = edge.triangle0,
                            ins_a = ins_a,
                        });
                    else
                    {
                        job.b = vertex;
                        job.ins_b = ins_a;
                    }
                }

            }


        }

        jobs.RemoveAll(sb => sb.b == null); // a triangle that the cut only enters stays whole
        for (int j = 0; j < jobs.Count; j++)
        {
            SliceJob job = jobs[j];

            Triangle t0 = new Triangle(true);
            Triangle t1 = new Triangle(true);
            Triangle tj = job.triangle;

            // Two new triangles are built around the two cut points, and the original keeps its
            // slot with one corner replaced by a.
            t0.vertices = new int[] { job.a.index, tj[job.ins_b], job.b.index };
            t1.vertices = new int[] { job.b.index, tj.vertices.NextItem(job.ins_b), job.a.index };

            // Picks which corner of the original to replace by comparing ins_b with the position
            // of the corner that follows ins_a.
            int in_nb = tj.GetIndex(data[tj.vertices.NextItem(job.ins_a)]);
            if (job.ins_b ==  in_nb)
                job.triangle.vertices[in_nb] = job.a.index;
            else
                job.triangle.vertices[job.ins_a] = job.a.index;

            if (!t0.empty)
                data.triangles.Add(t0);

            if (!t1.empty)
                data.triangles.Add(t1);
        }

        // True when at least one triangle was split.
        return jobs.Count > 0;
    }

    /// <summary>
    /// Returns the shared baked mesh, so the next bake by any instance overwrites the result.
    /// </summary>
    public Mesh GetBakedMesh()
    {
        if (bakedMesh == null)
        {
            bakedMesh = new Mesh();
        }
        skinnedMesh.BakeMesh(bakedMesh);
        return bakedMesh;
    }
    #endregion

}

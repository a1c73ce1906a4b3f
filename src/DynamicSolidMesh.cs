/*
 * Mesh object backed by a MeshFilter and a MeshRenderer that are cached on the first Initilize. In
 * play mode the mesh property works on the filter's per-instance mesh, and in the editor it works
 * on the shared asset.
 */
using UnityEngine;

[RequireComponent(typeof(MeshFilter), typeof(MeshRenderer))]
public class DynamicSolidMesh : DynamicMesh 
{
    //Cached

    MeshRenderer _meshRenderer;
    MeshFilter _meshFilter;
    Pool<DynamicSolidMesh> pool;

    #region Public Attributes

    public MeshFilter meshFilter { get { return _meshFilter; } }

    public override Mesh mesh
    {
        get
        {
            if (!_meshFilter)
            {
                return null;
            }
            // Reading MeshFilter.mesh in play mode gives an instance copy, so edits leave the
            // asset untouched.
            return Application.isPlaying ? _meshFilter.mesh : _meshFilter.sharedMesh;
        }
        set
        {
            if (Application.isPlaying)
            {
                _meshFilter.mesh = value;
            }
            else
            {
                _meshFilter.sharedMesh = value;
            }
        }
    }

    public override Material sharedMaterial
    {
        get
        {
            return _meshRenderer.sharedMaterial;
        }
        set
        {
            _meshRenderer.sharedMaterial = value;
        }
    }

    #endregion

    public override void Initilize()
    {
        // Returns early once initialized is set, so the components are fetched only on the first
        // pass.
        if (initialized)
        {
            return;
        }

        _meshRenderer = GetComponent<MeshRenderer>();
        _meshFilter = GetComponent<MeshFilter>();
        base.Initilize();
    }

    #region Private Methods

    /// <summary>
    /// RequireComponent makes AddComponent add a MeshFilter and a MeshRenderer too; Initilize is
    /// not called here.
    /// </summary>
    public static DynamicSolidMesh Create(string name)
    {
        GameObject go = new GameObject(name);
        return go.AddComponent<DynamicSolidMesh>();
    }

    public override void SetPivot(Vector3 pivot)
    {
        base.SetPivot(pivot);
    }

    #endregion
}

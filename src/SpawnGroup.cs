/*
 * Records the local layout of a root's children and rebuilds that layout later from a prefab or a
 * pool. Save turns each child into a PositionData. Each Spawn overload creates one object per
 * entry and restores its local position, scale and rotation. It then applies previewScale and
 * previreRotation to root and detaches the objects so they keep the resulting world pose. Preview
 * checks prefab and root before spawning.
 */
using System;
using UnityEngine;

[Serializable]
public class SpawnGroup
{
    public string name = "SpawnGroup0";
    public Transform root;
    public Transform prefab;
    [HideInInspector]
    public PositionData[] data;
    public Vector3 previreRotation;
    public Vector3 previewScale = new Vector3(1, 1, 1);

    public void Save()
    {
        if (root)
        {
            var children = root.GetChildren();
            data = new PositionData[children.Length];
            for (int i = 0; i < children.Length; i++)
            {
                data[i] = new PositionData(children[i]);
            }
        }
        else
            Debug.LogWarning(string.Format("Please assign root transform first to {0} spawn group!", name));
    }
    /// <summary>
    /// The parameters shadow the fields of the same names, and Preview passes the fields. With
    /// empty data nothing is created, yet root still gets the scale and rotation.
    /// </summary>
    public void Spawn(Transform prefab, Transform root)
    {
        for (int i = 0; i < data.Length; i++)
        {
            var tr = UnityEngine.Object.Instantiate(prefab);
            tr.SetParent(root);
            data[i].Restore(tr);
        }
        // Root is transformed while the copies are still its children, so they move with it;
        // unparenting afterwards keeps that world pose, because SetParent keeps world position by
        // default.
        root.localScale = previewScale;
        root.eulerAngles = previreRotation;
        for (int i = 0; i < data.Length; i++)
        {
            data[i].lastBindedTransform.SetParent(null);
        }
    }


    public void Spawn<T>(Pool<T> pool) where T: Component
    {
        for (int i = 0; i < data.Length; i++)
        {
            var tr = pool.Pick(root).transform;
            data[i].Restore(tr);
        }
        root.localScale = previewScale;
        root.eulerAngles = previreRotation;
        for (int i = 0; i < data.Length; i++)
        {
            data[i].lastBindedTransform.SetParent(null);
        }
    }
    public void Spawn(Pool<Transform> pool)
    {
        for (int i = 0; i < data.Length; i++)
        {
            var tr = pool.Pick(root);
            data[i].Restore(tr);
        }
        root.localScale = previewScale;
        root.eulerAngles = previreRotation;
        for (int i = 0; i < data.Length; i++)
        {
            data[i].lastBindedTransform.SetParent(null);
        }
    }

    public void Preview()
    {
        if (prefab && root)
        {
            Spawn(prefab, root);
        }
        else
            Debug.LogWarning(string.Format("Please make sure prefab and root transforms are assigned to {0} spawn group!", name));
    }
}
[Serializable]
public class PositionData
{
    public Vector3 position;
    public Vector3 scale;
    public Vector3 euler;
    /// <summary>
    /// Set by each Save and Restore, so after a Spawn it names the object created for this entry,
    /// which the unparenting loop relies on.
    /// </summary>
    public Transform lastBindedTransform { get; set; }
    public Transform parent { get; set; }
    public PositionData(Transform t)
    {
        Save(t);
        lastBindedTransform = t;
    }
    public void Save(Transform t)
    {
        position = t.localPosition;
        scale = t.localScale;
        euler = t.localEulerAngles;
        lastBindedTransform = t;
        parent = t.parent;
    }
    public void Restore(Transform t)
    {
        t.localPosition = position;
        t.localScale = scale;
        t.localEulerAngles = euler;
        lastBindedTransform = t;
    }
}

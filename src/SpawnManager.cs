#if UNITY_EDITOR
using UnityEditor;
#endif
using UnityEngine;
using System.Collections.Generic;

public class SpawnManager : MonoBehaviour
{

    [SerializeField]
    private List<ObjectGroup> _spawnGroups = new List<ObjectGroup>();
    public List<ObjectGroup> spawnGroups { get { return _spawnGroups; } }

    public bool useGrid;
    [Range(10, 100)]
    public float gridSize;
    [Range(0, 10)]
    public float cellSize;

    public void Init()
    {
    }
}


[System.Serializable]
public class ObjectGroup
{
    [System.Serializable]
    public class Instance
    {
        public GameObject prefab;
        public int count = 1;
        public List<SpawnedObject> spawned;
        public bool drawing = false;
        [System.Serializable]
        public class SpawnedObject
        {
            [SerializeField]
            public Vector3 position;
            [SerializeField]
            public Vector3 scale;
            [SerializeField]
            public Vector3 euler;
            public GameObject target;
        }
        private Pool<Transform> pool;
        public void Init()
        {
            pool = new Pool<Transform>(prefab, spawned.Count);
        }
        public void Spawn(Vector3 center, Vector3 euler)
        {
            if (pool != null)
            {
                for (int i = 0; i < spawned.Count; i++)
                {
                    var instance = spawned[i];
                    var tr = pool.PickRenderer(center + instance.position);
                    tr.eulerAngles = euler + instance.euler;
                }
            }
            else
            {
                Debug.LogWarning("Seems like you forgot to initilize " + prefab.name
                    + " instance. Please run 'Init()' to initialize object pool.");
            }
        }
        public void Spawn(Vector3 center, Vector3 euler, Pool<Transform> pool)
        {
            for (int i = 0; i < spawned.Count; i++)
            {
                var instance = spawned[i];
                var tr = pool.PickRenderer(center + instance.position);
                tr.eulerAngles = euler + instance.euler;
            }
        }
        public void Spawn(Vector3 center, Vector3 euler, SendObject<Pool<Transform>> pool)
        {
            for (int i = 0; i < spawned.Count; i++)
            {
                var instance = spawned[i];
                var tr = pool.Invoke().PickRenderer(center + instance.position);
                tr.eulerAngles = euler + instance.euler;
            }
        }
    }
    public string name;
    public bool show;
    public float spawnRadius;
    public List<Instance> instances;
    public void Init()
    {
        for (int i = 0; i < instances.Count; i++)
        {
            instances[i].Init();
        }
    }
    public void Spawn(Vector3 center, Vector3 euler)
    {
        for (int i = 0; i < instances.Count; i++)
        {
            instances[i].Spawn(center, euler);
        }
    }
    public void Spawn(Vector3 center, Vector3 euler, Pool<Transform> pool)
    {
        for (int i = 0; i < instances.Count; i++)
        {
            instances[i].Spawn(center, euler, pool);
        }
    }
}

/*
 * Builds a ring of physics nodes tied together by springs, then keeps the spring tuning in sync
 * every frame. BuildCluster destroys the old nodes, places copies of the node body at the points
 * from ColliderEditor.DrawCircle, and joins every pair with a SpringJoint2D. Update copies
 * frequency and damping onto each stored spring.
 */
using UnityEngine;
using System.Collections.Generic;

public class Cluster : MonoBehaviour
{
    public float damping;
    public Rigidbody2D node;
    [SerializeField]
    Rigidbody2D[] nodes;
    [Range(0, 3f)]
    public float frequency = 1;
    public float distance = 1;
    List<NodeConnector> connectors = new List<NodeConnector>();

    [SerializeField]
     List<SpringJoint2D> springs = new List<SpringJoint2D>();

    public int size = 6;
    public float diameter = 3;
    
    public void BuildCluster()
    {
        // The number of returned points, not size itself, sets how many nodes are built.
        Vector2[] vertices = ColliderEditor.DrawCircle(Vector2.zero, diameter, size, 0, true);
        for (int i = 0; i < nodes.Length; i++)
        {
            // Skips entries that are already destroyed or were never assigned.
            if(nodes[i])
                DestroyImmediate(nodes[i].gameObject);
        }
        nodes = new Rigidbody2D[vertices.Length];
        // The old springs lived on the destroyed nodes, so their references are dropped.
        springs.Clear();
        for (int i = 0; i < vertices.Length; i++)
        {
            Rigidbody2D body = Instantiate(node);
            body.transform.SetParent(transform);
            body.transform.localPosition = vertices[i];
            nodes[i] = body;
        }
        // Links each unordered pair once, giving n(n-1)/2 springs; for example, 6 nodes get 15.
        for (int i = 0; i < vertices.Length-1; i++)
        {
            for (int j = i + 1; j < vertices.Length; j++)
            {
                SpringJoint2D spring = nodes[i].gameObject.AddComponent<SpringJoint2D>();
                // Auto-configured distance makes the spawned spacing the rest length, so the built
                // shape is at rest.
                spring.autoConfigureDistance = true; spring.connectedBody = nodes[j].GetComponent<Rigidbody2D>(); spring.anchor = Vector2.zero;
                spring.connectedAnchor = Vector2.zero; spring.enableCollision = true;
                springs.Add(spring);
            }
        }
    }

    public static Rigidbody2D CreateCircleNode()
    {
        GameObject gm = GameObject.CreatePrimitive(PrimitiveType.Sphere);
        // Swaps the 3D collider for a 2D one so that only 2D physics acts on the node.
        DestroyImmediate(gm.GetComponent<SphereCollider>());
        var b = gm.AddComponent<Rigidbody2D>();
        gm.AddComponent<CircleCollider2D>();
        return b;
    }

    class NodeConnector
    {
        Transform bodyA, bodyB, capsule;

        public NodeConnector(Transform bodyA, Transform bodyB)
        {
            this.bodyA = bodyA;
            this.bodyB = bodyB;
             capsule = GameObject.CreatePrimitive(PrimitiveType.Capsule).transform;
            DestroyImmediate(capsule.GetComponent<CapsuleCollider>());
            capsule.SetParent(bodyA.parent);
        }

        public void Update()
        {
            Vector3 pos1 = bodyA.localPosition;
            Vector3 pos2 = bodyB.localPosition;

            var d = (pos1 - pos2);
            var dist = d.magnitude;
            // Adding 90 degrees turns the capsule's long local Y axis along the segment.
            float rot = Mathf.Atan2(d.y, d.x) * Mathf.Rad2Deg + 90;
            capsule.localEulerAngles = new Vector3(0, 0, rot);
            capsule.localPosition = (pos1 - d / 2);
            // A Unity capsule is 2 units tall, so Y is dist/2. For dist 4, Y is 2 and X and Z are
            // 0.125, so the capsule thins as it stretches.
            capsule.localScale = new Vector3(0.5f / dist, dist / 2, .5f / dist);
        }

    }

    private void Update()
    {
        // Runs every frame, so changes made in the inspector reach every spring live.
        for (int i = 0; i < springs.Count; i++)
        {
            var s = springs[i];
            s.frequency = frequency;
            s.dampingRatio = damping;
        }
    }
}

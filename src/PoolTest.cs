using UnityEngine;

// The prefab type of Test's unused pool; it has no behaviour of its own.
public class PoolTest : MonoBehaviour
{
}

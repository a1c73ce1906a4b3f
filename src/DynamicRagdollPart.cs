/*
 * Attaches to a GameObject, but its Start and Update hooks do no work.
 */
using UnityEngine;

public class DynamicRagdollPart : MonoBehaviour
{
    void Start()
    {
    
    }
    void Update()
    {
    
    }

    
}

/*
 * A DynamicObject that keeps an inspector-serialized list of DynamicBody references.
 */
using System.Collections.Generic;
using UnityEngine;

public class DynamicSet : DynamicObject
{
    [SerializeField] private List<DynamicBody> bodies;
}

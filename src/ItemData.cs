/*
 * Serializable per-item state: type, purchased and equipped flags, and level.
 */
using UnityEngine;

[System.Serializable]
public class ItemData
{
    public Item.Type type;
    public bool purchased;
    public int level;
    public bool equiped;
}

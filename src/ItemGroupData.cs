/*
 * Serializable grouping of item records under one Item.Type value.
 */
using UnityEngine;

[System.Serializable]
public class ItemGroupData
{
    public Item.Type type;
    public ItemData[] items;
}

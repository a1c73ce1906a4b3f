/*
 * Serializable description of one item attribute: its kind, level, description text and sprite.
 */
using UnityEngine;

[System.Serializable]
public class ItemAttribute
{
    public enum Type
    {
        Armor,
        Health,
        Magnet,
        Shield,
        Speed
    }

    public Type type;
    public int level;
    public string desc;
    public Sprite sprite;
}

using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DUI;

public class Item : MonoBehaviour
{
	public string id;
	public string itemName;
	public string desc;
	public Sprite icon;
	public Color color;
	public int level;
	public int price;
	public Item.Type type;
	public bool purchased;
	public bool equipped;
	public ItemAttribute[] attributes;
	public virtual void Init() { throw new System.NotImplementedException(); }
	public virtual void Load(ItemData data) { throw new System.NotImplementedException(); }
	public virtual void reset() { throw new System.NotImplementedException(); }
	public virtual void InvokeEffect() { throw new System.NotImplementedException(); }
	public int GetAttributeLevel(ItemAttribute.Type type) { throw new System.NotImplementedException(); }
	public enum Type
	{
		Costume, Helmet, Jetpack
	}
}

using System;

// A gem offer of the store: its store id, the gems it gives, its price as the store shows it, and whether it can be bought again.
[Serializable]
public class GemProduct
{
	public string id;
	public int gems;
	public string price;
	public bool consumable = true;
}

using UnityEngine;

// A shop item the player wears: a costume, a helmet or a jetpack.
// Its purchased/equipped state lives in the ItemData it loaded from the save, so buying and equipping are saved.
public class Item : MonoBehaviour {

	public enum Type
	{
		Costume, Helmet, Jetpack
	}

	public string id;
	public string itemName;
	public string desc;
	public Sprite icon;
	public Color color;
	public int level;
	public int price;
	public Item.Type type;
	public ItemAttribute[] attributes = new ItemAttribute[0];

	private ItemData _data;
	private PlayerPart[] _parts = new PlayerPart[0];
	private Vector3 _localPosition;
	private Vector3 _localEuler;

	private ItemData data{
		get{
			if(_data == null)
				_data = new ItemData(){ type = type, level = level };
			return _data;
		}
	}

	public bool purchased{
		get{ return data.purchased; }
		set{ data.purchased = value; }
	}

	public bool equipped{
		get{ return data.equiped; }
		set{ data.equiped = value; }
	}

	public virtual void Init(){
		SavePose();
		_parts = GetComponentsInChildren<PlayerPart>(true);
		for(int i = 0; i < _parts.Length; i++)
			_parts[i].Init();
	}

	public virtual void Load(ItemData data){
		_data = data;
	}

	// Puts the item and its parts back where they were set up (or last connected).
	public virtual void reset(){
		transform.localPosition = _localPosition;
		transform.localEulerAngles = _localEuler;
		for(int i = 0; i < _parts.Length; i++)
			_parts[i].reset();
	}

	// Keeps the current local pose as the one reset() returns to.
	internal void SavePose(){
		_localPosition = transform.localPosition;
		_localEuler = transform.localEulerAngles;
	}

	// The passive effects of the item's attributes for the coming run.
	public virtual void InvokeEffect(){
		if(GetAttributeLevel(ItemAttribute.Type.Magnet) > 0)
			ShopManager.PassiveMagnetEffect(this);
		if(GetAttributeLevel(ItemAttribute.Type.Shield) > 0)
			ShopManager.PassiveShieldEffect(this);
		if(GetAttributeLevel(ItemAttribute.Type.Speed) > 0)
			ShopManager.PassiveSpeedEffect(this);
	}

	public int GetAttributeLevel(ItemAttribute.Type type){
		int level = 0;
		for(int i = 0; i < attributes.Length; i++){
			if(attributes[i].type == type)
				level += attributes[i].level;
		}
		return level;
	}

	// Stops every body of the item (after it was put back).
	protected void StopBodies(PlayerBone[] bones){
		for(int i = 0; i < bones.Length; i++){
			Rigidbody2D body = bones[i].body;
			if(body){
				body.velocity = Vector2.zero;
				body.angularVelocity = 0f;
			}
		}
	}
}

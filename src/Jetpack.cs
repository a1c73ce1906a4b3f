using UnityEngine;

// The jetpack: the body that flies (its Controller). Connect straps the costume on at one of its bones:
// the jetpack's joint is anchored to that bone, and (as the stand-in physics doesn't pull joints together)
// the costume is carried by the jetpack with the bone on the joint's anchor.
public class Jetpack : Item {

	private PlayerBone _bone;

	public void Connect(PlayerBone bone){
		_bone = bone;

		HingeJoint2D joint = GetComponent<HingeJoint2D>();
		Vector2 anchor = Vector2.zero;
		if(joint){
			anchor = joint.anchor;
			joint.connectedBody = bone.body;
			joint.connectedAnchor = Vector2.zero;
		}

		Costume costume = null;
		for(Transform t = bone.transform; t && !costume; t = t.parent)
			costume = t.GetComponent<Costume>();
		Transform carried = costume ? costume.transform : bone.transform;
		carried.SetParent(transform);
		carried.localEulerAngles = Vector3.zero;
		carried.position += transform.TransformPoint(anchor) - bone.transform.position;

		if(costume)
			costume.SavePose();
	}

	public override void reset(){
		base.reset();
		// The costume it carries is put back on the anchor, unless it was taken off (returned to the shop).
		if(_bone && _bone.gameObject.activeInHierarchy && gameObject.activeInHierarchy)
			Connect(_bone);
	}
}

using System.Collections.Generic;
using UnityEngine;

// The helmet: Connect puts it on a (head) bone, with its joints anchored to that bone.
// When a hit unhinges it (PlayerBone disables its main hinge), it comes off and drifts away; reset puts it back on.
public class Helmet : Item {

	public PlayerBone[] bones = new PlayerBone[0];

	private PlayerBone _bone;
	private HingeJoint2D[] _joints = new HingeJoint2D[0];
	private bool _fallen;

	public override void Init(){
		base.Init();
		for(int i = 0; i < bones.Length; i++)
			bones[i].Init();
	}

	public void Connect(PlayerBone bone){
		_bone = bone;
		_fallen = false;
		transform.SetParent(bone.transform);
		transform.localPosition = Vector3.zero;
		transform.localEulerAngles = Vector3.zero;
		SavePose();

		// The helmet's joints that hold it on (those not joining its own bones) are anchored to the bone.
		List<HingeJoint2D> joints = new List<HingeJoint2D>();
		foreach(HingeJoint2D joint in GetComponentsInChildren<HingeJoint2D>(true)){
			if(joint.connectedBody == null || !joint.connectedBody.transform.IsChildOf(transform)){
				joint.connectedBody = bone.body;
				joint.connectedAnchor = bone.transform.InverseTransformPoint(joint.transform.TransformPoint(joint.anchor));
				joints.Add(joint);
			}
		}
		_joints = joints.ToArray();
	}

	public override void reset(){
		if(_bone && _bone.gameObject.activeInHierarchy && transform.parent != _bone.transform)
			transform.SetParent(_bone.transform);
		base.reset();
		for(int i = 0; i < bones.Length; i++){
			bones[i].reset();
			bones[i].enabled = true;
		}
		StopBodies(bones);
		_fallen = false;
	}

	void FixedUpdate(){
		if(_fallen || !_bone)
			return;

		for(int i = 0; i < _joints.Length; i++){
			if(!_joints[i].enabled){
				FallOff();
				return;
			}
		}
	}

	// Unhinged: it is left behind where it came off (no longer carried by the head) while the player flies on.
	private void FallOff(){
		_fallen = true;
		transform.SetParent(Game.Player ? Game.Player.transform : null);
		StopBodies(bones);
		if(Game.playerStats != null)
			Game.playerStats.helmetsLost++;
	}
}

/*
 * Init records the part's local pose and initializes its PlayerBone children once, and reset
 * restores that pose and resets each bone, so Init must run first.
 */
using UnityEngine;

// Just a helper for the bones in the JetPacks and Scoots.
public class PlayerPart : MonoBehaviour {

	private Vector3 pos;
	private Vector3 euler;

	private bool initialized;
	private PlayerBone[] bones;

	public void Init(){
		if(initialized)
			return;

		initialized = true;
		pos = transform.localPosition;

		// Passing true also collects bones on inactive children, so hidden ones still get reset.
		bones = GetComponentsInChildren<PlayerBone>(true);
		foreach(PlayerBone bone in bones)
			bone.Init ();

		DynamicSkinnedMesh skin = GetComponent<DynamicSkinnedMesh>();
		if(skin){
			skin.Initilize();
		}

		euler = transform.localEulerAngles;
	}

	public void reset(){
		transform.localPosition = pos;
		transform.localEulerAngles = euler;

		for(int i=0; i<bones.Length; i++){
			bones[i].reset ();
		}
	}
}

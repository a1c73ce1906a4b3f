// The sloth's suit: a ragdoll of bones. With the muscles on, each bone is pulled toward its avatar pose
// (DynamicBody.Animate); relaxed, the ragdoll hangs limp; frozen, the bones are held still as they are.
public class Costume : Item {

	public PlayerBone[] bones = new PlayerBone[0];
	public PlayerBone headBone;
	public PlayerBone jetpackBone;

	private bool _muscles = true;
	private bool _frozen;

	public override void Init(){
		base.Init();
		for(int i = 0; i < bones.Length; i++)
			bones[i].Init();
	}

	public override void reset(){
		base.reset();
		for(int i = 0; i < bones.Length; i++)
			bones[i].reset();
		StopBodies(bones);
		_frozen = false;
	}

	public void Freeze(){
		_frozen = true;
		StopBodies(bones);
	}

	public void UnFreeze(){
		_frozen = false;
	}

	public void ForceMuscles(){
		_muscles = true;
	}

	public void RelaxMuscles(){
		_muscles = false;
	}

	void FixedUpdate(){
		if(_frozen){
			StopBodies(bones);
			return;
		}

		if(_muscles){
			for(int i = 0; i < bones.Length; i++)
				bones[i].Animate();
		}
	}
}

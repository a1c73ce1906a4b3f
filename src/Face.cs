using UnityEngine;

// The sloth's face: shows one expression for a while, then goes back to neutral.
public class Face : MonoBehaviour {

	public enum FaceState
	{
		Happy, VeryHappy, Unpleased, VeryUnpleased, Cough, Dead
	}

	[SerializeField]
	private Sprite neutralSprite;

	// One sprite per FaceState, in the enum's order.
	[SerializeField]
	private Sprite[] stateSprites = new Sprite[0];

	private bool _forced;
	private float _forcedUntil;

	public FaceState state { get; private set; }
	public bool isNeutral { get; private set; } = true;

	// Shows the expression for duration seconds (a negative duration: until something else replaces it).
	// An unforced expression can't replace a forced one before its duration is over, nor death (which lasts until neutral).
	public void SetState(FaceState state, float duration, bool force = false){
		if(!force && _forced && !isNeutral && (this.state == FaceState.Dead || Time.time < _forcedUntil))
			return;

		this.state = state;
		isNeutral = false;
		_forced = force;
		_forcedUntil = Time.time + duration;
		Show((int)state < stateSprites.Length ? stateSprites[(int)state] : neutralSprite);

		CancelInvoke("SetNeutralState");
		if(duration >= 0f)
			Invoke("SetNeutralState", duration);
	}

	public void SetNeutralState(){
		CancelInvoke("SetNeutralState");
		isNeutral = true;
		_forced = false;
		Show(neutralSprite);
	}

	private void Show(Sprite sprite){
		SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
		if(spriteRenderer)
			spriteRenderer.sprite = sprite;
	}
}

/*
 * A body part of the character that turns hard 2D collisions into player damage, sounds and face
 * changes, and drops the helmet by disabling its hinge once armor is gone. Init subscribes to
 * session-start, continue and death events, and OnDestroy removes those handlers. Each session
 * start or continue restores the part's own lifes and dead flag.
 */
using UnityEngine;

public class PlayerBone : DynamicBox {
	public enum PartType{Head, Helmet, Arm, Leg, Body}
	public PlayerBone.PartType type;
	
	private bool damageDealt;

	public DynamicSkinnedMesh skin;

	public bool damagable;

	[SerializeField]
	private float lifes = 100;
	
	[SerializeField]
	private float maxHealth = 100;

	private bool dead;

	public DynamicSkinnedMesh Skin{
		get{return skin;}
		set{skin = value;}
	}

	private Vector3 startPos;
	private Vector3 startEuler;


	/// <summary>
	/// Only head, body and helmet parts pass damage to the player, and none do while the player is
	/// immortal.
	/// </summary>
	public bool IsDamagable(){
		if(Game.Player.immortal)
			return false;

		return type == PartType.Head || type == PartType.Body || type == PartType.Helmet;
	}


	public override void Init (){
		if(initialized)
			return;

		base.Init();

		skin = GetComponentInParent<DynamicSkinnedMesh>();

		Game.onSessionDidStart += OnRestart;
		Game.onContinue += OnRestart;
		Game.onPlayerDead += PlayedDidDIe;
		
	}

	private void OnDestroy(){
		Game.onSessionDidStart -= OnRestart;
		Game.onContinue -= OnRestart;
		Game.onPlayerDead -= PlayedDidDIe;
	}
	
	private void PlayedDidDIe(){
		
	}

	private void OnRestart(){
		lifes = maxHealth;
		dead = false;
	}


	public void SetSkin(DynamicSkinnedMesh skin){
		this.skin = skin;
	}

	
	/// <summary>
	/// These flags are static and shared by every bone, so only one flesh sound can start in any
	/// 0.6 s across the whole body.
	/// </summary>
	private static bool fleshPlayed;
	private static bool metalPlayed;

	private void CanPlayFlesh(){
		fleshPlayed = false;
	}


	private void PlayFleshSound(float magnitude){
		if(!fleshPlayed){
			fleshPlayed = true;
			// The value passed shrinks as the impact grows: a force of 2000 gives 0.5.
			Game.SoundManager.PlayFlesh(1000f / magnitude);
			Invoke("CanPlayFlesh", 0.6f);
		}
	}
	[SerializeField]
	private HingeJoint2D mainHinge;
	
	/// <summary>
	/// force is the squared relative speed. Above 100, a speed of 10, a damaging part deals force /
	/// 250 clamped to 1..3, so a force of 500 deals 2. Each bone then ignores collisions for 0.5 s.
	/// Above 50, the face only shows displeasure.
	/// </summary>
	public override void OnCollisionEnter2D (Collision2D collision){

		if(damageDealt)
			return;

		if(!damagable || Game.Player.immortal)
			return;



		float force = collision.relativeVelocity.sqrMagnitude;
		if(force > 100f){
			Vector2 point = collision.contacts[0].point;
			Vector2 normal = collision.contacts[0].normal;
			Obstacle obst = collision.transform.GetComponent<Obstacle>();
			damageDealt = true;
			Invoke("MakeDamagable", 0.5f); // <- omg what a hack
			if(IsDamagable()){
				PlayFleshSound(force);
			}

			if(!dead){
				Game.runStats.Hit();
				// Damage the player.
				Player p = Game.Player;
				
				if(IsDamagable()){
					if(obst)
						obst.Hit(normal, point, force);
					p.Damage(Mathf.Clamp((int)(force / 250f), 1, 3));
				}

				// If this was the helmet and the player has no more armor left, then the helmet is unsecured and it should
				//falls off.
				if(type == PartType.Helmet && Game.Player.armor <= 0){
					if(mainHinge){
						dead = true;
						enabled = false;
						// metall clack
						Game.SoundManager.PlayMetal(force/2000f);
						mainHinge.enabled = false;
						GooglePlayServices.IncrementAchievement("YOUR_ACHIEVEMENT_ID_HELMET_LOST", 1);
						return;
					}
				}
			}
		}
		
		if(force > 50f){
			Game.Player.Face.SetState(Face.FaceState.Unpleased, 1f, false);
		}
	}


	public void JoinHinges(){
		for(int i=0; i<hinges.Count; i++){
			HingeJoint2D hinge = hinges[i];
			hinge.enabled = false;
			hinge.enabled = true;
			hinge.JoinAnchors();
		}
	}

	private void MakeDamagable(){
		damageDealt = false;
	}
}

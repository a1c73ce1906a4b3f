/*
 * Tracks the character's run state: health and armor clamped to 0..10, a combo counter, passive
 * perks, and timed states such as freeze, fire and knock-down. Assemble builds the character from
 * the equipped costume, jetpack and helmet and takes the Controller from the jetpack, so it must
 * run before anything reads controller or playerTransform. Reset is hooked to session start in
 * Init and restores per-run values. IncrementDistance counts one distance unit per call and drives
 * score, armor regeneration and the distance-based permanent combo. Timers use Invoke and
 * CancelInvoke with method names as strings, so renaming those private methods silently stops
 * them.
 */
using UnityEngine;

//Contains Stats / Player state.
// Holds most of the gameplay data / functions related to the character.
public class Player : MonoBehaviour {
	/// <summary>
	/// A combo step needs combo * COMBO_MULTIPILLER * GEMS_PER_COMBO gems in a row; at combo 2 that
	/// is 2 * 0.5 * 25 = 25 gems.
	/// </summary>
	public const float GEMS_PER_COMBO = 25f;
	public const float COMBO_MULTIPILLER = 0.5f;

	/// <summary>
	/// UpdateStats subtracts 1.7 per Armor skill level from the 15-unit base, so at level 3 one
	/// armor point returns every 15 - 5.1 = 9.9 distance units.
	/// </summary>
	private const float ARMOR_RESORE_RATE = 1.7f;
	private const float MAX_ARMOR_RESORE_DISTANCE = 15f;

	[SerializeField]
	private Face _face;

	public event Sender<int> onLifesChange;
	public event Sender<int> onArmorChange;

	public event CoroutineAction onKnockedDown;

	public event Sender<int> onComboChanged;

	public ParticleSystem fire;
	public ParticleSystem snow;
	public AudioClip jetpackSound;

	private Controller _controller;
	[SerializeField]
	private int _health;
	[SerializeField]
	private int _armor = 0;
	private bool _dead;

	private Transform _playerTransform;
	
	private AudioSource jetpackSource;
	

	private float _passiveMagnetLevel = 0f;
	private int _passiveShieldLevel = 0;
	private int _passiveSpeedLevel = 0;

	
	public int passiveSpeedLevel{
		get{
			return _passiveSpeedLevel;
		}
	}

	
	public bool isFrozen{get;private set;}

	
	public bool isOnFire{get;private set;}
	
	public Face Face{
		get{return _face;}
	}
	
	public bool knockedDown{get;set;}

	
	public bool changedOutFit{get;set;}

	public bool newHighScore{get;private set;}

	public bool immortal{get;set;}
	public Costume costume{get;private set;}
	public Jetpack jetpack{get;private set;}
	public Helmet helmet{get;private set;}

	private int _combo = 0;
	/// <summary>
	/// The total adds the distance-based permanent part, which is at least 1 after Reset, to the
	/// part earned from gem streaks, so score multipliers based on combo do not drop to zero.
	/// </summary>
	public int combo{get{return _permanentCombo + _combo;}}

	public Vector2 velocity{
		get{
			return controller.body.velocity;
		}
	}

	public Vector3 position3{
		get{
			return playerTransform.localPosition;
		}
	}

	public Vector2 position2{
		get{
			return controller.body.position;
		}
	}

	public Vector2 direction{
		get{
			return playerTransform.TransformDirection(Vector3.up);
		}
	}

	public Vector3 direction3{
		get{
			return playerTransform.TransformDirection(Vector3.up);
		}
	}

	public Vector3 euler{
		get{
			return playerTransform.eulerAngles;
		}
	}

	public Transform playerTransform{
		get{
			return _playerTransform;
		}
	}
	
	/// <summary>
	/// The radius grows by 5.5 per Magnet skill level from a base of 25 taken from GEMS_PER_COMBO,
	/// so level 2 gives 36.
	/// </summary>
	public float magnetRadius{
		get{
			return 5.5f * Game.playerStats.GetSkillLevel(Orb.OrbType.Magnet) + Player.GEMS_PER_COMBO;
		}
	}

	public float magnetForce{
		get{
			return 1.5f * Game.playerStats.GetSkillLevel(Orb.OrbType.Magnet) + 1f;
		}
	}

	/// <summary>
	/// At passive level 0 the radius is 13 and the force is 0.5; each point added by
	/// AddPassiveMagnetLevel adds 3 to the radius and 0.25 to the force.
	/// </summary>
	public float passiveMagnetRadius{
		get{
			return 3f * _passiveMagnetLevel + 13f;
		}
	}
	
	public float passiveMagnetForce{
		get{
			return 0.25f * _passiveMagnetLevel + 0.5f;
		}
	}
	
	public float passiveMagnetLevel{
		get{
			return _passiveMagnetLevel;
		}
	}
 
	/// <summary>
	/// Returns the larger world-space extent of the orthographic main camera: the height, 2 *
	/// orthographicSize, on portrait screens (aspect below 1), or that height times aspect
	/// otherwise.
	/// </summary>
	public float viewDistance{
		get{
			Camera c = Camera.main;
			return c.aspect < 1f? c.orthographicSize * 2f : c.orthographicSize * 2f * c.aspect;
		}
	}

	public int maxHealth{get;private set;}
	public int maxArmor{get;private set;}
	public float healthNormalized{get{return (float)health / (float)maxHealth;}}

	public int health{
		get{
			return _health;
		}
		
		// The value is clamped to 0..10 and onLifesChange is raised before it is stored, so
		// listeners get the clamped value while health still returns the old one.
		set{
			value = Mathf.Clamp(value, 0, 10);
			if(onLifesChange != null){
				onLifesChange(value);
			}
			
			_health = value;
		}
	}
	
	public Controller controller{
		get{
			return _controller;
		}
	}

	public bool dead{
		get{
			return _dead;
		}
		
		set{
			_dead = value;
		}
	}
	
	public int armor{
		get{
			return _armor;
		}
		
		// As with health, the value is clamped to 0..10 and listeners are notified before the
		// field changes.
		set{
			value = Mathf.Clamp(value, 0, 10);
			if(onArmorChange != null){
				onArmorChange(value);
			}
			
			_armor = value;
		}
	}


	/// <summary>
	/// Subscribes Reset to session start, so each new session rebuilds the run state; Kill stops
	/// the AudioSource found here and Ressurect plays it.
	/// </summary>
	public void Init(){
		health = maxHealth;
		Game.onSessionDidStart += Reset;
		jetpackSource = GetComponent<AudioSource>();
	}


	public void SetJetVolume(float v){
	}

	/// <summary>
	/// Returns every shop item, then puts on the equipped costume, jetpack and helmet, using the
	/// shop's default piece when a slot is empty. The face and helmet attach to the costume's head
	/// bone and the jetpack to its jetpack bone. The controller, player transform and camera target
	/// all come from the jetpack, and passive levels and burning are cleared.
	/// </summary>
	public void Assemble(){
		Game.ShopManager.ReturnAll();
		CancelInvoke("Burn");
		_passiveMagnetLevel = 0f;
		_passiveShieldLevel = 0;
		_passiveSpeedLevel = 0;

		costume = Game.ShopManager.GetEquipped<Costume>();
		jetpack = Game.ShopManager.GetEquipped<Jetpack>();
		helmet = Game.ShopManager.GetEquipped<Helmet>();

		if(!costume)
			costume = Game.ShopManager.nakedCostume;

		if(!jetpack)
			jetpack = Game.ShopManager.nakedjetpack;

		if(!helmet)
			helmet = Game.ShopManager.nakedHelmet;

		PutItemOn(costume);
		PutItemOn(jetpack);
		PutItemOn(helmet);

		Face.transform.SetParent(costume.headBone.transform);
		Face.transform.localEulerAngles = Vector3.zero;
		Face.transform.localPosition = Vector3.zero;
		jetpack.Connect(costume.jetpackBone);
		helmet.Connect(costume.headBone);

		_controller = jetpack.GetComponent<Controller>();
		_controller.reset();
		
                _playerTransform = controller.transform;
		
		Game.CameraMovement.SetTarget(controller.body, CameraMovement.CameraFollowAxis.XY);
	}

	
	private void PutItemOn(Item item){
		
		item.gameObject.SetActive(true);
		item.transform.SetParent(transform);
		item.reset();
	}

	
	/// <summary>
	/// Passive levels add up until Assemble, or the branch of Reset that keeps the outfit, sets
	/// them back to zero.
	/// </summary>
	public void AddPassiveMagnetLevel(int level){
		_passiveMagnetLevel += level;
	}

	public void AddPassiveShieldLevel(int level){
		_passiveShieldLevel += level;
	}

	public void AddPassivSpeedLevel(int level){
		_passiveSpeedLevel += level;
	}


	/// <summary>
	/// Plays a random cough clip and shows the cough face twice, now and again 0.3 s later.
	/// </summary>
	public void Cough(){
		
		Game.SoundManager.Play(Game.SoundManager.cough.Random());

		SetCoughFace();
		Invoke("SetCoughFace", 0.3f);
	}


	private void SetCoughFace(){
		Face.SetState(Face.FaceState.Cough, 0.2f, true);
	}


	/// <summary>
	/// Counts freezes in the run and unlocks an achievement from the fifth freeze onward. Freezing
	/// damps the controller's torque by force, stops burning and any fire, and queues a cough after
	/// 1 s. Unfreeze is scheduled after t seconds, and a new freeze restarts that timer rather than
	/// adding a second one.
	/// </summary>
	public void Freeze(float t, float force){

		Game.runStats.timesGotFrozen++;
		if(Game.runStats.timesGotFrozen >= 5){
			GooglePlayServices.UnlockAchievement("YOUR_ACHIEVEMENT_ID_FROZEN");
		}

		Game.SoundManager.Play(Game.SoundManager.freeze);
		Invoke("Cough", 1f);
		CancelInvoke("Burn");
		Face.SetState(Face.FaceState.VeryUnpleased, 2f);

		isFrozen = true;
		costume.Freeze();
		controller.DampTorque(force);
		snow.transform.SetParent(playerTransform);
		snow.transform.localPosition = Vector3.zero;
		snow.Play();

		CancelInvoke("Unfreeze");
		Invoke("Unfreeze", t);

		if(isOnFire){
			CancelInvoke("PutDownFire");
			PutDownFire();
		}
	}

	/// <summary>
	/// Undoes the torque damp and the snow effect from Freeze, but the costume stays frozen if the
	/// player died in the meantime.
	/// </summary>
	private void Unfreeze(){
		Face.SetNeutralState();

		isFrozen = false;
		controller.NormalizeTorqueDamp();
		snow.Stop();
		
		if(!dead){
			
			costume.UnFreeze();
		}
	}
	
	/// <summary>
	/// Does nothing when the balance is too low. Otherwise the lifetime spend is checked against
	/// the 100000 and 500000 achievement thresholds, the balance drops, and progress is saved.
	/// </summary>
	public void Pay(int gems){
		if(CanAfford(gems)){
			Game.playerStats.totalGemsSpent += gems;

			if(Game.playerStats.totalGemsSpent >= 100000)
				GooglePlayServices.UnlockAchievement("YOUR_ACHIEVEMENT_ID_GEMS_SPENT_1");
			if(Game.playerStats.totalGemsSpent >= 500000)
				GooglePlayServices.UnlockAchievement("YOUR_ACHIEVEMENT_ID_GEMS_SPENT_2");
			
	  		Game.playerStats.gems -= gems;
	  		Game.UI.gemCount.SetGemCount();
	  		
	  		Game.SoundManager.Play(Game.SoundManager.purchaseSound);
	  		
	  		Game.SaveProgress();
	  		Game.CheckEvents();
		}
	}


	public bool CanAfford(int coins){
		return Game.playerStats.gems >= coins;
	}


	/// <summary>
	/// Called from PickUpGem when a streak fills. It raises the earned combo, records the best
	/// total combo above 1 for the run, and restarts the streak. The sound step is combo / 12 in
	/// integer division, so combos 1 to 11 all play step 0.
	/// </summary>
	public void IncreaseCombo(){
		Face.SetState(Face.FaceState.Happy, 2f, false);
		Laugh();
		_combo++;
		
		if(combo > 1 && Game.runStats.maxCombo < combo)
			Game.runStats.maxCombo = combo;
		
		if(onComboChanged != null)
			onComboChanged(combo);
		
		Game.SoundManager.PlayCombo(combo/12);
		_gemsPickedUpInARow = 0;
		
		Game.UI.playScreen.comboDUIProgressBar.SetProgressImmediate(0f);
	}

	/// <summary>
	/// Sets the player burning for d seconds, and a new fire restarts that timer. Fire also ends an
	/// active freeze at once, and Burn then runs every second, starting after one second.
	/// </summary>
	public void PutOnFire(float d){

		Game.runStats.timesCatchFire++;
		if(Game.runStats.timesCatchFire >= 5){
			GooglePlayServices.UnlockAchievement("YOUR_ACHIEVEMENT_ID_ON_FIRE");
		}

		Face.SetState(Face.FaceState.VeryUnpleased, 5);
		isOnFire = true;
		fire.Play(true);
		fire.transform.SetParent(playerTransform);
		fire.transform.localPosition = Vector2.zero;
		CancelInvoke("PutDownFire");
		Invoke("PutDownFire", d);
		
		if(isFrozen){
			CancelInvoke("Unfreeze");
			Unfreeze();
		}
		InvokeRepeating("Burn", 1f, 1f);
	}

	/// <summary>
	/// Burning only wears down armor: Damage(1) with armor of at least 1 never reaches the health
	/// branch, so fire alone can't cost a life. The one-second hit cooldown in Damage also applies.
	/// </summary>
	private void Burn(){
		if(armor > 0)
			Damage(1);
	}
	
	/// <summary>
	/// Also called from Freeze, Reset and Ressurect; the check skips Stop when the fire system is
	/// unassigned or destroyed.
	/// </summary>
	private void PutDownFire(){
		CancelInvoke("Burn");
		isOnFire = false;
		if(fire)
			fire.Stop(true);
	}


	/// <summary>
	/// During the GemsOnly environment stage, taking a hit keeps the combo.
	/// </summary>
	public void StartComboOver(){
		if(Game.Enviroment.stage != EnviromentManager.Stage.GemsOnly)
			ResetCombo();
	}
	

	/// <summary>
	/// Clears only the earned part of the combo, so listeners receive the permanent part rather
	/// than 0.
	/// </summary>
	public void ResetCombo(){
		_combo = 0;
		_gemsPickedUpInARow = 0;
		Game.SoundManager.Play(Game.SoundManager.deniedSound);

		if(onComboChanged != null)
			onComboChanged(combo);

		Game.UI.playScreen.comboDUIProgressBar.SetProgress(0f);
	}
	
	
	/// <summary>
	/// Adds the gem's value to lifetime and run totals and to score, where AddScore multiplies it
	/// by combo, then moves the streak bar forward. At combo 2 the target is 25, so the 25th gem in
	/// a row gives progress 1 and calls IncreaseCombo.
	/// </summary>
	public void PickUpGem(Gem gem){
		_gemsPickedUpInARow++;
		Face.SetState(Face.FaceState.Happy, 1f, false);

		Game.playerStats.totalGemsEarned += gem.cost;
		
		Game.ParticleManager.Emit(ParticleManager.ParticleType.Gem, 3, gem.cachedTransform.position);
		
		AddScore(gem.cost);
		Game.runStats.gems += gem.cost;
		Game.UI.playScreen.gemText.text = Game.runStats.gems.ToString("N0", UIManager.SPACE_FORMAT_INFO);
		// The target includes the permanent part of the combo, so streaks get longer as the run
		// distance grows.
		float comboGems = combo * COMBO_MULTIPILLER * GEMS_PER_COMBO;
		Game.UI.playScreen.comboDUIProgressBar.SetProgress(_gemsPickedUpInARow/comboGems);
		Game.SoundManager.PlayGem(_gemsPickedUpInARow/comboGems);
		if(_gemsPickedUpInARow >= comboGems)
			IncreaseCombo();
	}
	
	public void PickUpOrb(Orb orb){}

	public bool IsFacingTo(Vector3 point){
		Vector3 p = playerTransform.position;
		return (ColliderEditor.Cross3(point, playerTransform.position, p + playerTransform.TransformDirection(Vector2.right)) > 0f);
	}
	
	/// <summary>
	/// The field is a float so that dividing it by comboGems gives a fraction for the progress bar
	/// instead of an integer result.
	/// </summary>
	private float _gemsPickedUpInARow;
	
	/// <summary>
	/// Moves the costume and helmet bones and the controller object between the Ignore and Player
	/// layers.
	/// </summary>
	public void SetIgnoreLayer(bool ignore){
		int layer = ignore ? LayerMask.NameToLayer("Ignore") : LayerMask.NameToLayer("Player");
		
		for(int i=0; i<costume.bones.Length; i++)
			costume.bones[i].gameObject.layer = layer;
		
		for(int i=0; i<helmet.bones.Length; i++)
			helmet.bones[i].gameObject.layer = layer;
		
		controller.gameObject.layer = layer;
	}

	/// <summary>
	/// Starts from a base of 1 and adds the Health attribute levels of all three items, clamped to
	/// 0..10 like the health setter.
	/// </summary>
	public int GetMaxHealth(){
		int health = 1 + costume.GetAttributeLevel(ItemAttribute.Type.Health) + helmet.GetAttributeLevel(ItemAttribute.Type.Health) + jetpack.GetAttributeLevel(ItemAttribute.Type.Health);
		return Mathf.Clamp(health, 0, 10);
	}

	/// <summary>
	/// Armor has no base value, so an outfit with no Armor attributes starts every run with 0 armor
	/// and never regenerates any.
	/// </summary>
	public int GetMaxArmor(){
		int armor = jetpack.GetAttributeLevel(ItemAttribute.Type.Armor) + costume.GetAttributeLevel(ItemAttribute.Type.Armor) + helmet.GetAttributeLevel(ItemAttribute.Type.Armor);
		return Mathf.Clamp(armor, 0, 10);
	}

	/// <summary>
	/// Reads the equipped items, so it must run after Assemble has set them.
	/// </summary>
	public void UpdateStats(){
		maxHealth = GetMaxHealth();
		maxArmor = GetMaxArmor();
		armorResoreDistance = MAX_ARMOR_RESORE_DISTANCE - Game.playerStats.GetSkillLevel(Orb.OrbType.Armor) * ARMOR_RESORE_RATE;
	}
	/// <summary>
	/// This is the distance-based part of the combo, recomputed in IncrementDistance.
	/// </summary>
	private int _permanentCombo = 1;
	/// <summary>
	/// Runs at each session start. The outfit is rebuilt with Assemble only when changedOutFit is
	/// set; otherwise the items are reset in place and passive levels cleared. Health and armor are
	/// written to their backing fields, so their change events don't fire here. With a passive
	/// shield level L, the first shield comes after a random whole number of seconds from 20-L to
	/// 24-L, because Random.Range with int arguments excludes the maximum.
	/// </summary>
	public void Reset(){
			
		Game.OrbManager.isMagnetActive = false;
		CancelInvoke("Burn");
		distanceSinceArmorRestored = 0f;
		immortal = false;
		knockedDown = false;
		gameObject.SetActive(true);
		_dead = false;
		_combo = 0;
		_permanentCombo = 1;
		_gemsPickedUpInARow = 0;
		controller.ResetMaxSpeed();
		if(changedOutFit){
			Assemble();
			changedOutFit = false;
		}
		else{
			costume.reset();
			jetpack.reset();
			helmet.reset();
			_passiveMagnetLevel = 0f;
			_passiveShieldLevel = 0;
			_passiveSpeedLevel = 0;
		}
		
		UpdateStats();
		_health = maxHealth;
		_armor = maxArmor;
		controller.reset();
		costume.ForceMuscles();
		PutDownFire();
		

		helmet.InvokeEffect();
		costume.InvokeEffect();
		jetpack.InvokeEffect();
		
		// Uses the booster of the first orb in the orb manager's shield pool as a Shield.
		shield = Game.OrbManager.shield.orbPool[0].booster as Shield;
		CancelInvoke("EnableShield");
		if(_passiveShieldLevel > 0)
			Invoke("EnableShield", Random.Range(20 - _passiveShieldLevel, 25 - _passiveShieldLevel));

		Face.SetNeutralState();
	}
	
	private Shield shield;
	/// <summary>
	/// Passes _passiveShieldLevel / 6 in integer division, so levels 1 to 5 pass 0. The callback
	/// clears immortal and schedules the next shield with the same random delay as Reset.
	/// </summary>
	private void EnableShield(){
		Face.SetState(Face.FaceState.VeryHappy, 2f, false);
		shield.Activate(playerTransform, _passiveShieldLevel/6, ()=>{
			immortal = false;
			CancelInvoke("EnableShield");
			Invoke("EnableShield", Random.Range(20 - _passiveShieldLevel, 25 - _passiveShieldLevel));
		}, 1.5f);
	}

	/// <summary>
	/// The bonus of maxHealth * 2 is multiplied again by combo inside AddScore.
	/// </summary>
	public void RestoreHealth(){
		health = maxHealth;
		AddScore(maxHealth * 2);
	}
	
	/// <summary>
	/// Amounts of zero or less are ignored; otherwise the balance grows, an event is incremented,
	/// and progress is saved.
	/// </summary>
	public void Reward(int gems){
		if(gems > 0){	
			GooglePlayServices.IncrementEvent("YOUR_EVENT_ID_PROFIT", gems);
			Game.playerStats.gems += gems;
			Game.UI.gemCount.SetGemCount();
			Game.SaveProgress();
			Game.CheckEvents();
		}
	}
	
	/// <summary>
	/// Same as the overload above, but passes source on to the gem counter.
	/// </summary>
	public void Reward(int gems, RectTransform source){
		if(gems > 0){
			GooglePlayServices.IncrementEvent("YOUR_EVENT_ID_PROFIT", gems);
			Game.playerStats.gems += gems;
			Game.UI.gemCount.SetGemCount(source);
			Game.SaveProgress();
			Game.CheckEvents();
		}
	}


	public void Laugh(){
		Game.SoundManager.Play(Game.SoundManager.laughter.Random());
	}

	/// <summary>
	/// Item rewards change nothing here, but events are still checked and progress is still saved.
	/// </summary>
	public void Reward(QuestManager.QuestReward reward){
		switch(reward.type){
			case QuestManager.QuestReward.RewardType.Gems:
				Game.playerStats.gems += reward.amount;
				Game.UI.gemCount.SetGemCount();
			break;
			
			case QuestManager.QuestReward.RewardType.Item:
				break;
		}
		
		Game.CheckEvents();
		Game.SaveProgress();
	}
	
	/// <summary>
	/// Returns a point ahead of the player along its velocity, measured in camera half-heights;
	/// when velocity is zero, the normalized vector is zero and this returns the player's position.
	/// </summary>
	public Vector2 GetProjection(float distance){
		return position2 + velocity.normalized * Camera.main.orthographicSize * distance;
	}

	/// <summary>
	/// Revives the player mid-run: unlike Reset, it keeps combo, score and outfit, halves the max
	/// speed, and refills health and armor from the item stats without calling UpdateStats.
	/// </summary>
	public void Ressurect(){
		Laugh();
		controller.HalfMaxSpeed();
		Game.playerStats.totalResurrectionsCount++;
		jetpackSource.Play();
		CancelInvoke("Burn");
		distanceSinceArmorRestored = 0f;
		costume.reset();
		jetpack.reset();
		helmet.reset();
		_dead = false;
		_health = GetMaxHealth();
		immortal = false;
		_armor = GetMaxArmor();
		controller.reset();
		gameObject.SetActive(true);
		PutDownFire();
		Unfreeze();
		costume.ForceMuscles();
		knockedDown = false;
		Face.SetState(Face.FaceState.VeryHappy, 2f, false);
	}

	/// <summary>
	/// Gives one second without further Damage after each hit; ForceDamage and Kill do not check
	/// it.
	/// </summary>
	private bool damageDealt = false;
	private void SetDamageble(){damageDealt = false;}
	/// <summary>
	/// Armor absorbs a hit only when it covers the whole amount; otherwise armor drops to 0 and
	/// exactly one life is lost, whatever dmg is. Armor 3 with dmg 3 leaves armor 0 and health
	/// unchanged, while armor 2 with dmg 3 also costs a life. TryKnockDown is queued even when the
	/// player is dead.
	/// </summary>
	public void Damage(int dmg){
		if(immortal || damageDealt){
			return;
		}

		damageDealt = true;

		Face.SetState(Face.FaceState.VeryUnpleased, 1f, true);
		Invoke("TryKnockDown", 0.1f);
		Invoke("SetDamageble", 1f);
		if(!dead){
			Game.SoundManager.PlayGrunt();

			//	If you get damaged while having a combo running, the combo will stop.
			StartComboOver();
			if(armor < dmg){
				armor = 0;
				Game.SoundManager.Play(Game.SoundManager.lifeDown);
				health--;
			}
			else{
				Game.SoundManager.Play(Game.SoundManager.armorDown.Random());
				armor -= dmg;
			}
			
			distanceSinceArmorRestored = 0f;
			
			if(health <= 0 && !dead)
				 Kill();
		}
	}

	/// <summary>
	/// Ignores immortality and the hit cooldown. Any positive armor takes the whole amount, even
	/// one larger than the armor left, and the setter clamps the result at 0.
	/// </summary>
	public void ForceDamage(int dmg){

		if(!dead){
			if(armor <= 0)
				health -= dmg;
			else
				armor -= dmg;
			
			if(health <= 0 && !dead)
				Kill();
		}
	}
	
	/// <summary>
	/// The jetpack sound stops on every call by a non-immortal player. The death face, high-score
	/// flag and Game.OnPlayerDeath run only once, until something clears dead again.
	/// </summary>
	public void Kill(){

		if(immortal)
			return;

		jetpackSource.Stop();

		if(!dead){

			CancelInvoke("Cough");
	

			Face.SetState(Face.FaceState.Dead, -1, true);
			CancelInvoke("KnockBack");
			
			if(!isFrozen){
				costume.RelaxMuscles();
			}
			
			armor = 0;
			health = 0;
			_dead = true;
			newHighScore = Game.runStats.score > Game.playerStats.highscore;
			
			Game.SoundManager.PlayDeath();
			
			Game.OnPlayerDeath();
			
		}
	}

	/// <summary>
	/// Adds one armor point up to maxArmor, and restarts the distance counter even when armor is
	/// already full.
	/// </summary>
	private void RestoreArmor(){
		if(armor < maxArmor){
			Game.SoundManager.Play(Game.SoundManager.armorUp.Random());
			armor++;
		}

		distanceSinceArmorRestored = 0f;
	}
	
	private float armorResoreDistance;
	private float distanceSinceArmorRestored;
	
	/// <summary>
	/// Run distance / 100, clamped to 1..100, sets the permanent combo: it stays 1 through distance
	/// 199 and becomes 2 at 200. onComboChanged fires only when this value changes.
	/// </summary>
	public void IncrementDistance(){
		distanceSinceArmorRestored += 1f;
		if(distanceSinceArmorRestored >= armorResoreDistance){
			RestoreArmor();
		}

		Game.runStats.IncrementDistance();
		// AddScore multiplies by combo again, so at combo 3 each distance unit adds (1 + 3) * 3 =
		// 12 points.
		Game.Player.AddScore(1 + combo);
		Game.playerStats.totalDistance++;
		Game.Enviroment.IncrementDistance();

		int nextPerma = Mathf.Clamp(Game.runStats.distance / 100, 1, 100);
		if(nextPerma != _permanentCombo){
			_permanentCombo = nextPerma;
			if(onComboChanged != null)
				onComboChanged(combo);
		}

		if(!controller.isSteering)
			Game.playerStats.totalDistanceWithoutSteering += 1;

		if(controller.speedUpEnabled)
			Game.playerStats.distanceUsingSpeedUp += 1;

		if(onDistanceChange != null)
			onDistanceChange(Game.runStats.distance);
	}

	public event Sender<int> onScoreChange;
	public event Sender<int> onDistanceChange;

	public void AddScore(float s){
		// The cast applies before the multiplication, so the fraction is dropped first: 2.7 at
		// combo 2 gives 2 * 2 = 4.
		int points = (int)s * combo;
		Game.playerStats.totalScore += points;
		Game.runStats.score += points;

		if(onScoreChange != null)
			onScoreChange(Game.runStats.score);
	}

	public event CoroutineAction onKnockedBack;

	/// <summary>
	/// Unless the player is already down, this zeroes the controller's current force, relaxes the
	/// muscles when not frozen, notifies listeners, and schedules KnockBack after t seconds.
	/// </summary>
	public void KnockDown(float t){

		if(!knockedDown){
			Face.SetState(Face.FaceState.VeryUnpleased, -1f, true);
			Invoke("KnockBack", t);
			knockedDown = true;
			controller.SetCurrentForceToZero();
			if(!isFrozen){
				costume.RelaxMuscles();
				
			}

			if(onKnockedDown != null)
				onKnockedDown();
		}
	}

	/// <summary>
	/// Runs 0.1 s after Damage, and knocks the player down only at speeds under 5, with recovery
	/// one second later.
	/// </summary>
	public void TryKnockDown(){
		if(!knockedDown){
			if(velocity.magnitude < 5){
				Invoke("KnockBack", 1f);
				knockedDown = true;
				controller.SetCurrentForceToZero();
				
				if(!isFrozen){
					costume.RelaxMuscles();
					
				}

				if(onKnockedDown != null)
					onKnockedDown();
			}
		}
	}
	
	/// <summary>
	/// Ends a knock-down by restoring the controller's mass and the costume's muscle force, then
	/// notifies listeners.
	/// </summary>
	public void KnockBack(){
		knockedDown = false;
		controller.RestoreMass();
		costume.ForceMuscles();

		if(onKnockedBack != null)
			onKnockedBack();
		
	}
	
}

/*
 * Builds pools of obstacle instances around the player and keeps one pool in play at a time,
 * recycling its off-screen members ahead of the player. Init must run first: it creates the empty
 * pools, sets the static main reference and hooks session start and continue to OnRestart.
 * SpawnAll then fills the pools and selects the sand pool, giving the _currentObstaclePool that
 * later calls read. Stages alternate through timed Invoke calls: Obstacles repeatedly repositions
 * the active pool, and IncrementDistance moves play to GemCurves, which returns to Obstacles after
 * ten seconds with a different area.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// This class generates all the obstacles when the sessionis stated or continued.
/// </summary>
public class EnviromentManager : MonoBehaviour, IInitializable {

	public enum Stage {
		Obstacles, GemsOnly, GemCurves
	};

	public event Sender<Stage> onStageChange;

	[SerializeField]
	private List<Obstacle> _sand;

	[SerializeField]
	private List<Obstacle> _junk;

	[SerializeField]
	private List<Obstacle> _frost;

	[SerializeField]
	private List<Obstacle> _flame;

	/// <summary>
	/// One pool per obstacle type plus a mixed pool; SpawnObstacle fills them and SwitchArea points
	/// _currentObstaclePool at one of them.
	/// </summary>
	private List<Obstacle> _sandPool;
	private List<Obstacle> _junkPool;
	private List<Obstacle> _frostPool;
	private List<Obstacle> _flamePool;
	private List<Obstacle> _mixedPool;

	private List<Obstacle> _currentObstaclePool;
	/// <summary>
	/// SetStage avoids picking this area again, and ComputeCurrentObstaclePool uses it to choose
	/// the pool to reposition.
	/// </summary>
	public Obstacle.Type currentObstacleArea;

	float timer;

	private static EnviromentManager _main;

	[SerializeField]
	private int asteroidsCount;

	/// <summary>
	/// Radius of the circle
	/// </summary>
	[SerializeField]
	private float spaceRadius;

	[SerializeField]
	private float density;

	[SerializeField]
	private float computeFrequency;

	private float _computeTimer;

	[SerializeField]
	private List<ObjectGroup> objectGroups;

	private bool spawned;

	private int currentObstacleIndex;

	public Stage stage;

	private Spawner asteroidSpawner;

	private int distanceCount;

	private Transform debugCircle;

	private CameraMovement cam;

	/// <summary>
	/// Counts ComputePosition calls since the first obstacle of a pool was last placed directly
	/// ahead of the player.
	/// </summary>
	private int spawnedInFront;


	public static EnviromentManager main {
		get {
			return _main;
		}
	}

	public void Init () {
		_frostPool = new List<Obstacle> (asteroidsCount);
		_sandPool = new List<Obstacle> (asteroidsCount);
		_junkPool = new List<Obstacle> (asteroidsCount);
		_flamePool = new List<Obstacle> (asteroidsCount);
		_mixedPool = new List<Obstacle> (asteroidsCount);
		_main = GetComponent<EnviromentManager> ();

		Game.onSessionDidStart += OnRestart;
		Game.onContinue += OnRestart;
		cam = CameraMovement.Instance;
		transform.localPosition = Vector3.zero;
	}

	/// <summary>
	/// Counts only during the Obstacles stage, so the 51st such call switches to GemCurves;
	/// entering Obstacles again also zeroes the count inside SetStage.
	/// </summary>
	public void IncrementDistance () {
		if (stage == Stage.Obstacles) {
			distanceCount++;

			if (distanceCount > 50) {
				SetStage(Stage.GemCurves);
				distanceCount = 0;
			}
		}
	}

	public void ForceStage(Stage stage) {
		SetStage(stage);
	}

	void OnRestart () {
		gameObject.SetActive (true);
		// Drops pending stage and repositioning invokes from the previous run so they cannot fire
		// alongside the new two-second start.
		CancelInvoke ();
		distanceCount = 0;
		
		Invoke ("StartComputing", 2f);
		// Needs SpawnAll to have run, because this reads the pool that SwitchArea selected.
		ResetCurrentObstaclePosition ();
	}

	void StartComputing () {
		SetStage (Stage.Obstacles);
	}

	/// <summary>
	///	Spawn Obstacles around attractor.
	/// </summary>
	public void SpawnAll () {
		SpawnObsacles (_sand, Obstacle.Type.Sand);
		SpawnObsacles (_frost, Obstacle.Type.Frost);
		SpawnObsacles (_flame, Obstacle.Type.Flame);
		SpawnObsacles (_junk, Obstacle.Type.Junk);
		SpawnMixedObstacles ();
		
		// Hiding every pool and then switching to sand leaves only the sand pool active; the
		// hiding pass skips obstacles the camera can see.
		SetAreaActive (_sandPool, false);
		SetAreaActive (_junkPool, false);
		SetAreaActive (_frostPool, false);
		SetAreaActive (_flamePool, false);
		SetAreaActive (_mixedPool, false);

		SwitchArea (Obstacle.Type.Sand);
		ResetCurrentObstaclePosition ();
	}

	public void ResetImmediate () {
	}

	void SpawnMixedObstacles () {
		for (int i = 0; i < asteroidsCount; i++) {
			// Integer Range excludes its upper bound, so index is 0 to 3 and each obstacle comes
			// from one of the four prefab lists with equal chance.
			var index = Random.Range (0, 4);
			
			if (index == 0) {
				SpawnObstacle (_sand.Random (), Obstacle.Type.All);
			} else if (index == 1) {
				SpawnObstacle (_frost.Random (), Obstacle.Type.All);
			} else if (index == 2) {
				SpawnObstacle (_flame.Random (), Obstacle.Type.All);
			} else if (index == 3) {
				SpawnObstacle (_junk.Random (), Obstacle.Type.All);
			}
		}
	}

	public void SpawnObsacles (List<Obstacle> obstacleList, Obstacle.Type type) {
		for (int i = 0; i < asteroidsCount; i++) {
			SpawnObstacle (obstacleList.Random (), type);
		}
	}

	void ResetCurrentObstaclePosition() {
		for (int i = 0; i < _currentObstaclePool.Count; i++) {
			var obstacle = _currentObstaclePool[i];

			Vector3 position = Game.Player.position3;
			// Candidate spot near the player, shifted 600 units up in y; a candidate whose squared
			// distance to the player is under 2000 is drawn again, at most 100 times, after which
			// the last one is kept and the name is logged.
			Vector3 spawnPos = position + (Vector3)ColliderEditor.RandomVector2 (spaceRadius * 2) + new Vector3 (0, 600, 0);

			int iter = 0;
			while (ColliderEditor.SqrMagnitude2 (spawnPos - position) < 2000) {

				iter++;
				if (iter > 100) {
					Debug.Log (string.Format ("{0}", name));
					break;
				}

				spawnPos = position + (Vector3)ColliderEditor.RandomVector2 (spaceRadius * 2) + new Vector3 (0, 600, 0);
			}
			// Zeroing and sleeping the body stops the moved obstacle from carrying motion from its
			// old spot.
			var body = obstacle.body;
			body.velocity = Vector2.zero;
			body.Sleep ();
			body.angularVelocity = 0;

			obstacle.cachedTransform.SetEulerZ (Random.Range (0, 360f));
			obstacle.cachedTransform.localPosition = spawnPos;
		}
	}

	void SpawnObstacle (Obstacle source, Obstacle.Type type) {
		Obstacle s = Instantiate (source);
		s.Init ();

		Vector3 position = Game.Player.position3;
		// Same retry scheme as ResetCurrentObstaclePosition, without the upward offset and with a
		// squared-distance limit of 1000.
		Vector3 spawnPos = position + (Vector3)ColliderEditor.RandomVector2 (spaceRadius * 2);
		s.cachedTransform.SetParent (transform);

		int iter = 0;
		while (ColliderEditor.SqrMagnitude2 (spawnPos - position) < 1000) {

			iter++;
			if (iter > 100) {
				Debug.Log (string.Format ("{0}", name));
				break;
			}

			spawnPos = position + (Vector3)ColliderEditor.RandomVector2 (spaceRadius * 2);
		}

		s.cachedTransform.position = spawnPos;
		s.cachedTransform.SetEulerZ (Random.Range (0, 360f));

		float scale = Random.Range (1.5f, 2.5f);
		s.cachedTransform.localScale = new Vector3 (scale, scale, scale);
	
		// A type other than the four areas and All adds the instance to no pool.
		switch (type) {
		case Obstacle.Type.Sand:
			_sandPool.Add (s);
			break;
		case Obstacle.Type.Frost:
			_frostPool.Add (s);
			break;
		case Obstacle.Type.Flame:
			_flamePool.Add (s);
			break;
		case Obstacle.Type.Junk:
			_junkPool.Add (s);
			break;
		case Obstacle.Type.All:
			_mixedPool.Add (s);
			break;
		default:
			break;
		}
		


	}

	void ComputeCurrentObstaclePool () {
		switch (currentObstacleArea) {
		case Obstacle.Type.Sand:
			ComputePosition (_sandPool);
			break;
		case Obstacle.Type.Frost:
			ComputePosition (_frostPool);
			break;
		case Obstacle.Type.Flame:
			ComputePosition (_flamePool);
			break;
		case Obstacle.Type.Junk:
			ComputePosition (_junkPool);
			break;
		case Obstacle.Type.All:
			ComputePosition(_mixedPool);
			break;
		default:
			break;
		}
	}

	///<summary>
	/// Attempt to compute the obstacle's position immediately in front of player
	/// so that there are obstacles visible, but spaced out.
	///</summary>
	void ComputePosition (List<Obstacle> obstacles) {
		
		// The target is a point ahead of the player along its velocity, at twice the saved camera
		// size's y. For a y of 10 and velocity (3,4), normalized (0.6,0.8) times 20 gives an
		// offset of (12,16).
		float doubleCamWidth = CameraMovement.Instance.GetSavedSize ().y * 2;
		Vector2 playerPosition = Game.Player.position2;
		
		Vector2 velocityScaled = Game.Player.velocity.normalized * doubleCamWidth;
		Vector2 currentDirection = Game.Player.playerTransform.TransformDirection(Vector2.up);
		Vector2 finalPos = playerPosition + velocityScaled;
		
		spawnedInFront ++;
		
		
		// From the 16th call on, the first obstacle is moved exactly onto the target once the
		// camera cannot see it; while it stays visible the counter keeps growing and the move is
		// retried each call.
		if (spawnedInFront > 15) {
			Obstacle obstacle = obstacles[0];
			
			if (!cam.IsVisible (obstacle.cachedTransform.localPosition, obstacle.cachedTransform.localScale.x)) {
				obstacle.OnPositionChanged ();
				obstacle.body.velocity = Vector2.zero;
				obstacle.body.Sleep ();
				obstacle.body.angularVelocity = 0;

				obstacle.cachedTransform.localPosition = finalPos;
				spawnedInFront = 0;
			}
		}

		// Starts at 1 because the first obstacle is handled above. Visibility is tested with five
		// times the x scale, so obstacles are recycled only when well out of view, then scattered
		// within density of the target at a spot the camera cannot see, retried up to 100 times.
		for (int i = 1; i < obstacles.Count; i++) {
			Obstacle obstacle = obstacles[i];

			Vector2 position = obstacle.cachedTransform.localPosition;
			float scale = obstacle.cachedTransform.localScale.x * 5;

			if (!cam.IsVisible (position, scale)) {
				Rigidbody2D body = obstacle.body;
				
				Vector2 newPosition = finalPos + ColliderEditor.RandomVector2 (density);
				int iter = 0;

				while (cam.IsVisible (newPosition, scale)) {
	
					iter++;
					if (iter > 100) {
						Debug.Log (string.Format ("{0}", name));
						break;
					}
					newPosition = finalPos + ColliderEditor.RandomVector2 (density);
				}
				
				// Lets the obstacle restore its own state, as ExplosiveObstacle does after
				// exploding.
				obstacle.OnPositionChanged ();
				body.velocity = Vector2.zero;
				body.Sleep ();
				body.angularVelocity = 0;

				obstacle.cachedTransform.localPosition = newPosition;
			}
		}
	}

	public void SetAreaActive (List<Obstacle> obstacles, bool active) {
		for (int i = 0; i < obstacles.Count; i++) {
			Obstacle obstacle = obstacles[i];

			Vector3 position = obstacle.cachedTransform.localPosition;
			float scale = obstacle.cachedTransform.localScale.x;
			// Activation applies to every obstacle, but deactivation skips those the camera can
			// see, so nothing vanishes on screen.
			if (!cam.IsVisible (position, scale) || active) {
				obstacle.gameObject.SetActive (active);
			}
		}
	}

	/// <summary>
	/// An unmatched type keeps the old pool but still records areaType, and that kept pool is then
	/// reactivated.
	/// </summary>
	public void SwitchArea (Obstacle.Type areaType) {
		if (_currentObstaclePool != null) {
			SetAreaActive (_currentObstaclePool, false);
		}

		switch (areaType) {
		case Obstacle.Type.Sand:
			_currentObstaclePool = _sandPool;
			break;
		case Obstacle.Type.Frost:
			_currentObstaclePool = _frostPool;
			break;
		case Obstacle.Type.Flame:
			_currentObstaclePool = _flamePool;
			break;
		case Obstacle.Type.Junk:
			_currentObstaclePool = _junkPool;
			break;
		case Obstacle.Type.All:
			_currentObstaclePool = _mixedPool;
			break;
		default:
			break;
		}

		currentObstacleArea = areaType;
		SetAreaActive (_currentObstaclePool, true);
	}

	void SetStage(Stage stage) {
		this.stage = stage;
		switch (stage) {
		case Stage.Obstacles:
			// Draws an area type other than the current one, giving up after 100 tries.
			// Repositioning restarts one second later and repeats every computeFrequency seconds;
			// the cancel before it keeps two repeating invokes from stacking.
			var areaType = (Obstacle.Type)Random.Range (0, 5);

			int iter = 0;
			while (areaType == currentObstacleArea) {
				iter ++;
				if (iter > 100) {
					Debug.Log (string.Format ("{0}", name));
					break;
				}
				areaType = (Obstacle.Type)Random.Range (0, 5);
			}
			SwitchArea(areaType);
			CancelInvoke ("ComputeCurrentObstaclePool");
			InvokeRepeating ("ComputeCurrentObstaclePool", 1f, computeFrequency);
			distanceCount = 0;
			break;
		case Stage.GemsOnly:
			// GemsOnly also cancels a pending return to Obstacles, so it lasts until another stage
			// is set; GemCurves instead schedules that return after ten seconds.
			CancelInvoke ("StartComputing");
			CancelInvoke ("ComputeCurrentObstaclePool");
			SetAreaActive (_currentObstaclePool, false);
			break;
		case Stage.GemCurves:
			Invoke ("StartComputing", 10);
			CancelInvoke ("ComputeCurrentObstaclePool");
			SetAreaActive (_currentObstaclePool, false);
			break;
		default:
			break;
		}

		if (onStageChange != null) {
			onStageChange (stage);
		}
	}
}

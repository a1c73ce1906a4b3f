using UnityEngine;

// The jetpack's flight, on the jetpack with its Rigidbody2D (and TrailRenderer). During a run the jetpack
// thrusts along its up direction up to a max speed; holding a touch steers it (left half of the screen
// turns left, right half turns right) and the flight direction follows the heading, so steering flies
// a circle of orbitRadius. Every world unit travelled during a run is one Player.IncrementDistance().
// Tuning: Game.data.temp (maxSpeed, force: thrust, orbit: turn rate in radians per second,
// torque: how fast the turn rate is reached in radians per second², steeringSpeed: how fast the flight
// direction turns to the heading in radians per second).
public class Controller : MonoBehaviour {

	// Seconds the max speed takes to climb from nothing to its normal value (or to slow down by as much).
	private const float SPEED_CHANGE_TIME = 3f;

	private static readonly TempSettings defaultSettings = new TempSettings();

	private Rigidbody2D _body;
	private TrailRenderer _trail;

	private float _maxSpeed;
	private float _force;
	private float _torqueDamp;
	private float _speedUpSpeed;
	private float _speedUpTime;
	private CoroutineAction _onSpeedUpComplete;
	private float _distance;
	private Vector2 _lastPosition;

	public Rigidbody2D body{
		get{
			if(!_body)
				_body = GetComponent<Rigidbody2D>();
			return _body;
		}
	}

	public TrailRenderer trail{
		get{
			if(!_trail)
				_trail = GetComponent<TrailRenderer>();
			return _trail;
		}
	}

	public bool speedUpEnabled{get;private set;}
	public bool shieldEnabled{get;set;}
	public bool isSlowingDown{get;private set;}
	public bool isSteering{get;private set;}

	// The radius of the circle flown while steering at max speed (speed over turn rate): gem curves are laid on it.
	public float orbitRadius{
		get{ return _maxSpeed / settings.orbit; }
	}

	private TempSettings settings{
		get{ return Game.data != null && Game.data.temp != null ? Game.data.temp : defaultSettings; }
	}

	private bool isRunning{
		get{ return Game.isPlaying && !Game.paused && Game.Player != null && Game.Player.controller == this; }
	}

	// Ready for a run (or a continue): at rest, full thrust, no speed-up, shield or freeze.
	public void reset(){
		body.velocity = Vector2.zero;
		body.angularVelocity = 0f;
		_force = settings.force;
		_torqueDamp = 0f;
		if(_maxSpeed <= 0f)
			_maxSpeed = settings.maxSpeed;
		speedUpEnabled = false;
		isSlowingDown = false;
		_onSpeedUpComplete = null;
		shieldEnabled = false;
		isSteering = false;
		_distance = 0f;
		_lastPosition = body.position;
	}

	// Frozen: the steering keeps only (1 - force) of its torque and turn rate.
	public void DampTorque(float force){
		_torqueDamp = Mathf.Clamp(force, 0f, 1f);
	}

	public void NormalizeTorqueDamp(){
		_torqueDamp = 0f;
	}

	public void ResetMaxSpeed(){
		_maxSpeed = settings.maxSpeed;
	}

	// After a continue: half the max speed, which climbs back to normal.
	public void HalfMaxSpeed(){
		_maxSpeed = settings.maxSpeed / 2f;
	}

	// Knocked down: the jetpack stops pushing.
	public void SetCurrentForceToZero(){
		_force = 0f;
	}

	// Back up after a knock-down: the jetpack pushes with its full force again.
	public void RestoreMass(){
		_force = settings.force;
	}

	// Flies at `speed` for `duration` seconds of the run, then slows down to the normal max speed, ends the
	// gems-only stage (which only a speed-up starts) and calls onComplete.
	public void SpeedUp(float duration, float speed, CoroutineAction onComplete){
		speedUpEnabled = true;
		isSlowingDown = false;
		_speedUpSpeed = speed;
		_speedUpTime = duration;
		_onSpeedUpComplete = onComplete;
		if(_maxSpeed < speed)
			_maxSpeed = speed;
	}

	void FixedUpdate(){
		if(!isRunning){
			isSteering = false;
			_lastPosition = body.position;
			return;
		}

		float dt = Time.fixedDeltaTime;
		Player player = Game.Player;
		bool inControl = !player.dead && !player.knockedDown;

		UpdateMaxSpeed(dt);
		Steer(inControl, dt);
		if(inControl && _force > 0f)
			Thrust(dt);
		CountDistance(player);
	}

	private void UpdateMaxSpeed(float dt){
		if(speedUpEnabled){
			_speedUpTime -= dt;
			if(_speedUpTime <= 0f){
				speedUpEnabled = false;
				isSlowingDown = true;
			}
		}

		float target = speedUpEnabled ? _speedUpSpeed : settings.maxSpeed;
		_maxSpeed = Mathf.MoveTowards(_maxSpeed, target, settings.maxSpeed / SPEED_CHANGE_TIME * dt);

		if(isSlowingDown && _maxSpeed <= target){
			isSlowingDown = false;
			// The gems-only stage the speed-up started is over: obstacles again.
			EnviromentManager enviroment = Game.Enviroment;
			if(enviroment && enviroment.stage == EnviromentManager.Stage.GemsOnly)
				enviroment.ForceStage(EnviromentManager.Stage.Obstacles);
			CoroutineAction onComplete = _onSpeedUpComplete;
			_onSpeedUpComplete = null;
			if(onComplete != null)
				onComplete();
		}
	}

	private void Steer(bool inControl, float dt){
		isSteering = inControl && Input.GetMouseButton(0);
		if(!inControl)
			return;

		float grip = 1f - _torqueDamp;
		float turnRate = 0f;
		if(isSteering)
			turnRate = (Input.mousePosition.x < Screen.width / 2f ? 1f : -1f) * settings.orbit * grip;

		// angularVelocity is in degrees per second, counter-clockwise.
		body.angularVelocity = Mathf.MoveTowards(body.angularVelocity, turnRate * Mathf.Rad2Deg, settings.torque * grip * Mathf.Rad2Deg * dt);
	}

	private void Thrust(float dt){
		Vector2 heading = transform.TransformDirection(Vector3.up);
		Vector2 velocity = body.velocity;
		float speed = velocity.magnitude;

		// The flight direction turns toward the heading; the speed is held to the max speed.
		if(speed > 0f){
			Vector2 direction = velocity / speed;
			float angle = Vector2.Angle(direction, heading);
			float step = settings.steeringSpeed * Mathf.Rad2Deg * dt;
			direction = angle <= step ? heading : Vector2.Lerp(direction, heading, step / angle).normalized;
			if(speed > _maxSpeed)
				speed = _maxSpeed;
			body.velocity = direction * speed;
		}

		// Thrust, but no more than the step needs to reach the max speed.
		float needed = (_maxSpeed - speed) * body.mass / dt;
		if(needed > 0f)
			body.AddForce(heading * (needed < _force ? needed : _force));
	}

	private void CountDistance(Player player){
		Vector2 position = body.position;
		_distance += (position - _lastPosition).magnitude;
		_lastPosition = position;
		while(_distance >= 1f){
			_distance -= 1f;
			player.IncrementDistance();
		}
	}
}

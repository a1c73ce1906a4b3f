/*
 * Tracks counters for a single run and two progress tasks. Reset zeroes most counters and restarts
 * the clock. IncrementDistance advances distance and both tasks. Hit restarts the no-hit task and
 * stamps the first hit time.
 */
using UnityEngine;

public class RunStats {
    public int gems;
    public int score;
    public int distance;
    public int magnetsPickedUp;
    public int healthPickedUp;
    public int shieldsPickedUp;
    public int orbsPickedUp;
    public int speedUpsPickedUp;
    public int armorPickedUp;
    public int maxCombo;
    public int tokens;
    public bool gotHit;
    public float timeWithoutHit;
    public int timesGotFrozen;
    public int timesCatchFire;
    public bool addWatched;
    public int secondChancesUsed;
    float startTime;

    public class Task {
        public int current;
        public int target;

        public void Increment() {
            if (current < target) current++;
        }

        public void Reset() {
            // Resets only an unfinished task, so a task stays complete once reached: with target 5
            // and current 5, Reset keeps 5.
            if (current < target) current = 0;
        }

        public void SetTarget(int target) {
            current = 0;
            this.target = target;
        }
    }

	public float time {
		get {
			// Seconds since the last Reset; before any Reset, startTime is zero and this equals
			// Time.time.
			return Time.time - startTime;
		}
	}

	public void Hit() {
		dontHitAnythingTask.Reset();
		// Only the first hit of a run records timeWithoutHit; later hits leave it unchanged.
		if (!gotHit) {
			gotHit = true;
			timeWithoutHit = time;
		}
	}

	public Task dontPickOrbsTask = new Task();
	public Task dontHitAnythingTask = new Task();

	public void IncrementDistance() {
		dontPickOrbsTask.Increment();
		dontHitAnythingTask.Increment();
		distance++;
	}

    public void Reset() {
	  timesCatchFire = 0;
	  timesGotFrozen = 0;
	  tokens = 0;
      magnetsPickedUp = 0;
	  startTime = Time.time;
      gems = 0;
      distance = 0;
      score = 0;
      gotHit = false;
	  addWatched = false;
      shieldsPickedUp = 0;
      speedUpsPickedUp = 0;
      orbsPickedUp = 0;
      healthPickedUp = 0;
      secondChancesUsed = 0;
      armorPickedUp = 0;
	  maxCombo = 0;
    }
}

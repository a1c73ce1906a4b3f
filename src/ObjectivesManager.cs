/*
 * Builds and holds one static list of objectives, each reading a counter through a SendObject
 * delegate. ContinuousObjective entries read cumulative Game.playerStats totals, and
 * OneRunObjective entries read per-run Game.runStats values. Init fills the list once and passes
 * each objective its own list position as an index. Objectives exposes that same list.
 * GenerateSequence returns the indices 0 to Count-1 in shuffled order, so it depends on Init
 * having run first; before that it yields an empty array.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ObjectivesManager
{

	private static SendObject<int> s_newObjReq_requestResult;
	private static CoroutineCondition s_newObjReq_condition;

	private static SendObject<int> s_newObjReqRN_requestResult;
	private static CoroutineCondition s_newObjReqRN_condition;

	private static SendObject<int> s_1kmReq_requestResult;
	private static CoroutineCondition s_1kmReq_condition;

	private static SendObject<int> s_1kReq_requestResult;
	private static CoroutineCondition s_1kReq_condition;

	private static SendObject<int> s_3m500RR_requestResult;
	private static CoroutineCondition s_3m500RR_condition;

	private static SendObject<int> s_1m100R_requestResult;
	private static CoroutineCondition s_1m100R_condition;

	private static SendObject<int> s_17m100RR_requestResult;
	private static CoroutineCondition s_17m100RR_condition;

	private static SendObject<int> s_17m100RN_requestResult;
	private static CoroutineCondition s_17m100RN_condition;

	private static SendObject<int> s_5m100RR_requestResult;
	private static CoroutineCondition s_5m100RR_condition;

	private static SendObject<int> s_18m170RRR_requestResult;
	private static CoroutineCondition s_18m170RRR_condition;

	private static SendObject<int> s_6m1kRR_requestResult;
	private static CoroutineCondition s_6m1kRR_condition;

	private static SendObject<int> s_21m1kRR_requestResult;
	private static CoroutineCondition s_21m1kRR_condition;

	private static SendObject<int> s_21m1k_requestResult;
	private static CoroutineCondition s_21m1k_condition;

	private static SendObject<int> s_27m1kRR_requestResult;
	private static CoroutineCondition s_27m1kRR_condition;

	private static SendObject<int> s_16m1kRR_requestResult;
	private static CoroutineCondition s_16m1kRR_condition;

	private static SendObject<int> s_12m1k25RR_requestResult;
	private static CoroutineCondition s_12m1k25RR_condition;

	private static SendObject<int> s_11m1k25RR_requestResult;
    private static SendObject<int> s_2m50R_requestResult;
	private static CoroutineCondition s_11m1k25RR_condition;

	private static SendObject<int> s_1k25R_requestResult;
	private static CoroutineCondition s_1k25R_condition;

	private static SendObject<int> s_7k5kRR_requestResult;
	private static CoroutineCondition s_7k5kRR_condition;

	/// <summary>
	/// Returns objective indices in an order chosen by Shuffle. With the 20 objectives that Init
	/// loads, it yields the values 0 through 19 rearranged.
	/// </summary>
	public static int[] GenerateSequence()
	{
		// The array is sized from the list at call time, so objectives added after a call are not
		// covered by that call's result.
		int[] arr = new int[_objectives.Count];
		for (int i = 0; i < _objectives.Count; i++)
		{
			arr[i] = i;
		}
		System.Random random = new System.Random();
		random.Shuffle(arr);
		return arr;
	}

	/// <summary>
	/// Every caller shares this list through Objectives. The getter returns this same instance, so
	/// changes made through it alter the stored list and the indices GenerateSequence produces.
	/// </summary>
	static List<Objective> _objectives = new List<Objective>();

	public static List<Objective> Objectives
	{
		get
		{
			return _objectives;
		}
	}

	/// <summary>
	/// Populates the list with 20 objectives. Each constructor call reads _objectives.Count before
	/// its Add runs, so the first entry receives index 0, the second 1, and so on. Reordering,
	/// removing or inserting entries shifts the index of every entry that follows.
	/// </summary>
	public static void Init()
	{
		// Later calls return at once, so the list is never filled twice and each index stays equal
		// to its entry's position.
		if (_objectives.Count > 0)
			return;
		// Every condition delegate passed here and in the entries below returns true
		// unconditionally.
		_objectives.Add(new ContinuousObjective("1", "Travel $ m", 100, new SendObject<int>(() => (Game.playerStats.totalDistance)), 1500, _objectives.Count, new CoroutineCondition(() =>
		{
			return true;
		})));
		_objectives.Add(new ContinuousObjective("1", "Collect $ gems", 100, new SendObject<int>(() => (Game.playerStats.totalGemsEarned)), 1000, _objectives.Count, new CoroutineCondition(() =>
		{
			return true;
		})));
		// This entry reads the same per-run distance as the "Die at $ m" entry further down, but
		// without the strict flag.
		_objectives.Add(new OneRunObjective("1", "Travel $ m in one run", 25, new SendObject<int>(() => (Game.runStats.distance)), 1500, _objectives.Count, new CoroutineCondition(() =>
		{
			return true;
		})));
		// incrementByOne is set through an object initializer after the constructor has run.
		// Entries without it keep whatever value the constructor leaves.
		_objectives.Add(new ContinuousObjective("1", "Pick up $ shields", 2, new SendObject<int>(() => (Game.playerStats.totalShieldsPickedUp)), 1800, _objectives.Count, new CoroutineCondition(() =>
		{
			return true;
		})){incrementByOne=true});
		// The getter reads the current field of a run-level task object rather than a plain
		// counter. The dontPickOrbsTask entry below follows the same pattern.
		_objectives.Add(new OneRunObjective("dont_touch_asteroids", "Travel $ m without touching the asteroids", 20, new SendObject<int>(() => (Game.runStats.dontHitAnythingTask.current)), 1400, _objectives.Count, new CoroutineCondition(() =>
		{
			return true;
		})));
		_objectives.Add(new ContinuousObjective("1", "Travel $ m using boosters", 100, new SendObject<int>(() => (Game.playerStats.distanceUsingSpeedUp)), 1000, _objectives.Count, new CoroutineCondition(() =>
		{
			return true;
		})));
		_objectives.Add(new OneRunObjective("1", "Pick up $ shields in one run", 1, new SendObject<int>(() => (Game.runStats.shieldsPickedUp)), 1500, _objectives.Count, new CoroutineCondition(() =>
		{
			return true;
		})){incrementByOne=true});
		_objectives.Add(new ContinuousObjective("1", "Ressurect $ times", 2, new SendObject<int>(() => (Game.playerStats.totalResurrectionsCount)), 1800, _objectives.Count, new CoroutineCondition(() =>
		{
			return true;
		})){incrementByOne=true});
		_objectives.Add(new OneRunObjective("1", "Collect 3 different boosters in one run", 3, new SendObject<int>(() => (Game.runStats.orbsPickedUp)), 1000, _objectives.Count, new CoroutineCondition(() =>
		{
			return true;
		})){incrementByOne=true});
		// This is the only entry that sets strict.
		_objectives.Add(new OneRunObjective("1", "Die at $ m", 25, new SendObject<int>(() => (Game.runStats.distance)), 1000, _objectives.Count, new CoroutineCondition(() =>
		{
			return true;
		})){strict=true});
		_objectives.Add(new OneRunObjective("dont_pickUp_orbs", "Travel $ m without picking up anything", 20, new SendObject<int>(() => (Game.runStats.dontPickOrbsTask.current)), 1500, _objectives.Count, new CoroutineCondition(() =>
		{
			return true;
		})));
		_objectives.Add(new OneRunObjective("1", "Pick up $ magnets in one run", 1, new SendObject<int>(() => (Game.runStats.magnetsPickedUp)), 1500, _objectives.Count, new CoroutineCondition(() =>
		{
			return true;
		})){incrementByOne=true});
		_objectives.Add(new OneRunObjective("1", "Collect $ gems in one run", 25, new SendObject<int>(() => (Game.runStats.gems)), 1500, _objectives.Count, new CoroutineCondition(() =>
		{
			return true;
		})));
		// This continuous booster count does not set incrementByOne, while the one-run booster
		// entry at the end does.
		_objectives.Add(new ContinuousObjective("1", "Pick up $ boosters", 3, new SendObject<int>(() => (Game.playerStats.totalSpeedUpsPickedUp)), 1500, _objectives.Count, new CoroutineCondition(() =>
		{
			return true;
		})));
		_objectives.Add(new OneRunObjective("1", "Ressurect $ times in one run", 1, new SendObject<int>(() => (Game.runStats.secondChancesUsed)), 2500, _objectives.Count, new CoroutineCondition(() =>
		{
			return true;
		})){incrementByOne=true});
		_objectives.Add(new ContinuousObjective("1", "Pick up $ magnets", 3, new SendObject<int>(() => (Game.playerStats.totalMagnetsPickedUp)), 1500, _objectives.Count, new CoroutineCondition(() =>
		{
			return true;
		})){incrementByOne=true});
		// This is the only entry that omits the condition argument. It relies on whatever the
		// constructor does when no condition is given.
		_objectives.Add(new OneRunObjective("1", "Make $X combo", 2, new SendObject<int>(() => (Game.runStats.maxCombo)), 500, _objectives.Count){incrementByOne=true});
		_objectives.Add(new ContinuousObjective("1", "Pick up $ health boosters", 3, new SendObject<int>(() => (Game.playerStats.totalHeartsPickedUp)), 1500, _objectives.Count, new CoroutineCondition(() =>
		{
			return true;
		})){incrementByOne=true});
		_objectives.Add(new ContinuousObjective("1", "Travel $ m without steering", 50, new SendObject<int>(() => (Game.playerStats.totalDistanceWithoutSteering)), 1500, _objectives.Count, new CoroutineCondition(() =>
		{
			return true;
		})));
		// This is the final entry, so it receives index 19, the highest value GenerateSequence can
		// return.
		_objectives.Add(new OneRunObjective("1", "Pick up $ boosters in one run", 1, new SendObject<int>(() => (Game.runStats.speedUpsPickedUp)), 1600, _objectives.Count, new CoroutineCondition(() =>
		{
			return true;
		})){incrementByOne=true});
	}
}

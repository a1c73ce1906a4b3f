/*
 * Drives a panel of three objective bars. Init finds the bars, records their starting anchored
 * positions as three fixed slots, and on each session start copies the totals of two named
 * objectives into run tasks. CheckObjectives animates the bars in turn and raises
 * onFinishAnimating at the end. Completing an objective slides its bar off to the right, loads the
 * next objective, brings the bar back into the last slot, and rotates the bar properties so they
 * keep naming slots. A running flag makes the slide coroutines run one at a time, and
 * SkipAnimating finishes ready objectives instantly instead.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using DUI;

public class ObjectivesMenu : DUIPanel
{
	/// <summary>
	/// The three bar properties are reassigned after slides, so they name bars by the slot they now
	/// occupy, not by the child object they were first found from.
	/// </summary>
	public DUIObjectiveBar firstDUIObjectiveBar { get; private set; }
	public DUIObjectiveBar secondDUIObjectiveBar { get; private set; }
	public DUIObjectiveBar thirdDUIObjectiveBar { get; private set; }

	public Image image { get; private set; }

	/// <summary>
	/// Set while a Pick coroutine is moving bars; any Pick started meanwhile yields each frame
	/// until it clears, so slides run one after another.
	/// </summary>
	bool running = false;

	/// <summary>
	/// True from the start of CheckObjectives until the third bar finishes animating; SkipAnimating
	/// only acts while it is set.
	/// </summary>
	public bool calculating = false;

	public event CoroutineAction onFinishAnimating;

	static CoroutineAction adt;

	/// <summary>
	/// Slot positions captured once in BindTramsforms: slot 0 is the first bar's place and slot 2
	/// the third's, where a completed bar re-enters.
	/// </summary>
	Vector2[] posistions = new Vector2[3];

	/// <summary>
	/// Each frame a bar moves by a fraction unscaledDeltaTime * speed of the remaining distance; at
	/// 60 fps that is about 25/60 ≈ 0.42. Vector2.Lerp clamps this to 1, so frames of 40 ms or
	/// longer jump straight to the target.
	/// </summary>
	float speed = 25;

	/// <summary>
	/// Must run before any other method here, since all of them read the bars and slot positions
	/// set up below.
	/// </summary>
	public override void Init ()
	{
		base.Init ();

		BindTramsforms ();

		AddListeners ();
	}

	void BindTramsforms () 
	{
		image = GetComponent<Image>();

		firstDUIObjectiveBar = transform.FindChild("first_dUIObjectiveBar").GetComponent<DUIObjectiveBar>();
		secondDUIObjectiveBar = transform.FindChild("second_dUIObjectiveBar").GetComponent<DUIObjectiveBar>();
		thirdDUIObjectiveBar = transform.FindChild("third_dUIObjectiveBar").GetComponent<DUIObjectiveBar>();

		firstDUIObjectiveBar.Init();
		secondDUIObjectiveBar.Init ();
		thirdDUIObjectiveBar.Init ();

		// Read after each bar's Init, so the slots reflect the layout at that moment; they are not
		// updated afterwards.
		posistions[0] = firstDUIObjectiveBar.rectTransform.anchoredPosition;
		posistions[1] = secondDUIObjectiveBar.rectTransform.anchoredPosition;
		posistions[2] = thirdDUIObjectiveBar.rectTransform.anchoredPosition;
	}

	void AddListeners () 
	{
		Game.onSessionDidStart += OnRestart;
	}

	/// <summary>
	/// Handler for Game.onSessionDidStart: scans the current objectives and sets task targets only
	/// for the two exact names checked below; other objectives are ignored.
	/// </summary>
	void OnRestart () 
	{
		var objs = Game.objectiveStats.currentObjectives;

		for (int i = 0; i < objs.Count; ++i) 
		{
			var obj = objs[i];


			if (obj.name == "dont_touch_asteroids") 
			{
				Game.runStats.dontHitAnythingTask.SetTarget(obj.total);
			}

			if (obj.name == "dont_pickUp_orbs") 
			{
				Game.runStats.dontPickOrbsTask.SetTarget(obj.total);
			}
		}

	}

	/// <summary>
	/// Finds the slot whose bar holds this objective by reference and starts that slot's slide
	/// coroutine; if no bar holds it, only a warning is logged and callback is never invoked.
	/// </summary>
	public void CompleteObjective (Objective objective, CoroutineAction callback) 
	{
		int index = -1;
		if (objective == firstDUIObjectiveBar.objective) index = 0;
		if (objective == secondDUIObjectiveBar.objective) index = 1;
		else if (objective == thirdDUIObjectiveBar.objective) index = 2;
		if (index < 0) 
		{
			Debug.LogWarning("Objective not set: ");
			return;
		}
		
		switch (index) 
		{
		case 0:
			StartCoroutine (PickFirst(callback));
			break;
		case 1:
			StartCoroutine (PickSecond(callback));
			break;
		case 2:
			StartCoroutine (PickThird(callback));
			break;
		default:
			Debug.LogWarning (string.Format("{0}" + "Invalid index. Should be from 0 to 2", ""));
			break;
		}
	}

	/// <summary>
	/// Removes progress bar listeners, then for each bar whose objective is ready adds its reward
	/// to gems and loads the next objective, and finally snaps all three bars to their slots
	/// without animation.
	/// </summary>
	public void CompleteAllObjectivesImmediate () 
	{
		firstDUIObjectiveBar.progressBar.RemoveListeners ();
		secondDUIObjectiveBar.progressBar.RemoveListeners ();
		thirdDUIObjectiveBar.progressBar.RemoveListeners ();

		if (firstDUIObjectiveBar.objective.IsReady ()) 
		{
			Game.playerStats.gems += firstDUIObjectiveBar.objective.reward;
			firstDUIObjectiveBar.Prepare (Game.objectiveStats.CompleteObjective (firstDUIObjectiveBar.objective));
		}
		if (secondDUIObjectiveBar.objective.IsReady ()) 
		{
			Game.playerStats.gems += secondDUIObjectiveBar.objective.reward;
			secondDUIObjectiveBar.Prepare (Game.objectiveStats.CompleteObjective (secondDUIObjectiveBar.objective));
		}
		if (thirdDUIObjectiveBar.objective.IsReady ()) 
		{
			Game.playerStats.gems += thirdDUIObjectiveBar.objective.reward;
			thirdDUIObjectiveBar.Prepare (Game.objectiveStats.CompleteObjective (thirdDUIObjectiveBar.objective));
		}

		firstDUIObjectiveBar.rectTransform.anchoredPosition = posistions[0];
		secondDUIObjectiveBar.rectTransform.anchoredPosition = posistions[1];
		thirdDUIObjectiveBar.rectTransform.anchoredPosition = posistions[2];
	}

	/// <summary>
	/// Chains the three Animate calls through nested delegates, so each bar starts only when the
	/// previous one finishes; the toggle marks the active bar. callback runs three times, once
	/// after each bar.
	/// </summary>
	public void CheckObjectives (CoroutineAction callback) 
	{
		calculating = true;
		DUIObjectiveBar f = firstDUIObjectiveBar;
		DUIObjectiveBar s = secondDUIObjectiveBar;
		DUIObjectiveBar t = thirdDUIObjectiveBar;

		f.toggle.isOn = true;
		f.Animate(delegate 
		{
			f.toggle.isOn = false;
			s.toggle.isOn = true;
			callback();

			s.Animate( delegate 
			{
				s.toggle.isOn = false;
				t.toggle.isOn = true;
				callback();
				t.Animate( delegate 
				{
					t.toggle.isOn = false;
					calculating = false;
					if (onFinishAnimating != null)
						onFinishAnimating();

					callback();
				});
			});
		});
	}

	public void SkipAnimating () 
	{
		// StopAllCoroutines halts every slide or wait started on this component, possibly
		// mid-move; clearing running lets later Pick calls proceed instead of waiting forever.
		if (calculating) {
			StopAllCoroutines ();
			CompleteAllObjectivesImmediate ();
			running = false;
			calculating = false;
		}
	}

	/// <summary>
	/// Waits half a second, then runs CheckObjectives with an empty callback, so completion is
	/// signalled only through onFinishAnimating.
	/// </summary>
	public void StartAnimation () 
	{
		Wait (delegate 
		{
			CheckObjectives(delegate 
			{
			});
		}, 0.5f);
	}

	/// <summary>
	/// Expects currentObjectives to hold at least three entries; bars are filled in list order.
	/// </summary>
	public void InitiateObjectives () 
	{
		var objectives = Game.objectiveStats.currentObjectives;
		firstDUIObjectiveBar.Prepare(objectives[0]);
		secondDUIObjectiveBar.Prepare(objectives[1]);
		thirdDUIObjectiveBar.Prepare(objectives[2]);
	}

	void SaveObjectives () 
	{
		Game.UI.infoMenu.completeObjectivesMenu.UpdateObjectives ();
	}

	/// <summary>
	/// Slides the first bar out, completes its objective and loads the next, places it left of the
	/// panel at slot 2's height, raises the other two bars one slot, then slides it into slot 2.
	/// With a 1080-wide main rect it leaves toward x=1080 and re-enters from x=-1080.
	/// </summary>
	IEnumerator PickFirst (CoroutineAction callback) 
	{
		while (running) 
		{
			yield return null;
		}
		running = true;
		RectTransform firstRect = firstDUIObjectiveBar.rectTransform;

		Vector2 targetPos = new Vector2(Game.UI.mainRect.sizeDelta.x, firstRect.anchoredPosition.y);

		while (Mathf.Abs(targetPos.x - firstRect.anchoredPosition.x) > 0.01f) 
		{
			firstRect.anchoredPosition = 
				Vector2.Lerp(firstRect.anchoredPosition, targetPos, Time.unscaledDeltaTime * speed);

			yield return null;
		}

		targetPos.x *= -1;
		targetPos.y = posistions[2].y;

		Objective nextObjective = Game.objectiveStats.CompleteObjective (firstDUIObjectiveBar.objective);
		firstDUIObjectiveBar.Prepare(nextObjective);
		firstDUIObjectiveBar.toggle.isOn = false;
		firstDUIObjectiveBar.ShowCheckBox(false, true);

		firstRect.anchoredPosition = targetPos;
		Vector2 secondPos = posistions[0];

		Vector2 thirdPos = posistions[1];

		// Only y is compared: the raised bars keep their x while moving up one slot.
		while (Mathf.Abs(secondPos.y - secondDUIObjectiveBar.rectTransform.anchoredPosition.y) > 0.01f
			|| Mathf.Abs(thirdPos.y - thirdDUIObjectiveBar.rectTransform.anchoredPosition.y) > 0.01f) 
		{
			secondDUIObjectiveBar.rectTransform.anchoredPosition = 
				Vector2.Lerp(secondDUIObjectiveBar.rectTransform.anchoredPosition, secondPos, Time.unscaledDeltaTime * speed);

			thirdDUIObjectiveBar.rectTransform.anchoredPosition = 
				Vector2.Lerp(thirdDUIObjectiveBar.rectTransform.anchoredPosition, thirdPos, Time.unscaledDeltaTime * speed);
			yield return null;
		}

		targetPos = posistions[2];
		while (Mathf.Abs(targetPos.x - firstRect.anchoredPosition.x) > 0.01f) 
		{
			firstRect.anchoredPosition = 
				Vector2.Lerp(firstRect.anchoredPosition, targetPos, Time.unscaledDeltaTime * speed);
			yield return null;
		}

		// Rotates references to match the new layout: old second becomes first, old third becomes
		// second, and the refilled bar becomes third.
		var tmpF = firstDUIObjectiveBar;
		var tmpS = secondDUIObjectiveBar;
		var tmpT = thirdDUIObjectiveBar;

		firstDUIObjectiveBar = tmpS;
		secondDUIObjectiveBar = tmpT;
		thirdDUIObjectiveBar = tmpF;
		callback();
		running = false;
	}

	/// <summary>
	/// Like PickFirst, but only the third bar moves up; the second bar leaves and re-enters at slot
	/// 2, then the two swap properties.
	/// </summary>
	IEnumerator PickSecond (CoroutineAction callback) 
	{
		while (running) 
		{
			yield return null;
		}
		running = true;
		var s = secondDUIObjectiveBar;
		var t = thirdDUIObjectiveBar;

		Vector2 targetPos = new Vector2(Game.UI.mainRect.sizeDelta.x, s.rectTransform.anchoredPosition.y);

		while (Mathf.Abs(targetPos.x - s.rectTransform.anchoredPosition.x) > 0.01f) 
		{
			s.rectTransform.anchoredPosition = 
				Vector2.Lerp(s.rectTransform.anchoredPosition, targetPos, Time.unscaledDeltaTime * speed);
			yield return null;
		}

		targetPos.x *= -1;
		targetPos.y = posistions[2].y;

		Objective nextObjective = Game.objectiveStats.CompleteObjective (s.objective);
		s.Prepare(nextObjective);
		s.ShowCheckBox (false, false);
		s.toggle.isOn = false;

		s.rectTransform.anchoredPosition = targetPos;

		Vector2 thirdPos = posistions[1];

		while (Mathf.Abs(thirdPos.y - t.rectTransform.anchoredPosition.y) > 0.01f) 
		{
			t.rectTransform.anchoredPosition = 
				Vector2.Lerp(t.rectTransform.anchoredPosition, thirdPos, Time.unscaledDeltaTime * speed);
			yield return null;
		}

		targetPos = posistions[2];
		while (Mathf.Abs(targetPos.x - s.rectTransform.anchoredPosition.x) > 0.01f) 
		{
			s.rectTransform.anchoredPosition = 
				Vector2.Lerp(s.rectTransform.anchoredPosition, targetPos, Time.unscaledDeltaTime * speed);
			yield return null;
		}

		secondDUIObjectiveBar = t;
		thirdDUIObjectiveBar = s;

		callback();
		running = false;
	}

	/// <summary>
	/// Runs action once after delay seconds; WaitForSeconds follows Time.timeScale, unlike the
	/// slides, which use unscaled time.
	/// </summary>
	public void Wait (CoroutineAction action, float delay) 
	{
		StartCoroutine(Waiter(action, delay));
	}

	IEnumerator Waiter (CoroutineAction action, float delay) 
	{
		yield return new WaitForSeconds(delay);
		action();
	}

	/// <summary>
	/// The third bar already sits in the last slot: it slides out, is refilled, and slides back in
	/// from the left with no reordering.
	/// </summary>
	IEnumerator PickThird (CoroutineAction callback) 
	{
		while (running) 
		{
			yield return null;
		}
		running = true;
		RectTransform thirdRect = thirdDUIObjectiveBar.rectTransform;

		Vector2 targetPos = new Vector2(Game.UI.mainRect.sizeDelta.x, thirdRect.anchoredPosition.y);

		while (Mathf.Abs(targetPos.x - thirdRect.anchoredPosition.x) > 0.01f) 
		{
			thirdRect.anchoredPosition = 
				Vector2.Lerp(thirdRect.anchoredPosition, targetPos, Time.unscaledDeltaTime * speed);
			yield return null;
		}

		targetPos.x *= -1;
		targetPos.y = posistions[2].y;

		thirdRect.anchoredPosition = targetPos;
		thirdDUIObjectiveBar.ShowCheckBox (false, false);
		thirdDUIObjectiveBar.toggle.isOn = false;
		Objective nextObjective = Game.objectiveStats.CompleteObjective (thirdDUIObjectiveBar.objective);
		thirdDUIObjectiveBar.Prepare(nextObjective);

		targetPos = posistions[2];
		while (Mathf.Abs(targetPos.x - thirdRect.anchoredPosition.x) > 0.01f) 
		{
			thirdRect.anchoredPosition = 
				Vector2.Lerp(thirdRect.anchoredPosition, targetPos, Time.unscaledDeltaTime * speed);
			yield return null;
		}
		callback();
		running = false;
	}
}

/*
 * Defines objectives whose target and reward grow with a level, each reading its progress through
 * delegates passed to its constructor. The abstract base holds the shared scaling, the text
 * formatting and the check for whether an objective may be picked. Subclasses decide how raw
 * progress from those delegates becomes reported progress and readiness. Prototypes are built
 * once, then copied with Clone and given a level and starting progress through BindData, which
 * must follow Clone because level and startProgress are not copied. ContinuousObjective measures
 * progress from a stored start value, while the conditional and clamped variants report zero until
 * an extra check passes.
 */
using UnityEngine;
using System;

public abstract class Objective 
{
	/// <summary>
	/// Scales the target when incrementByOne is off; Clone does not copy this field or
	/// REWARD_MULTIPILLER, so copies start from these initial values.
	/// </summary>
	public float TARGET_MULTIPILLER = 1.5f;
	public float REWARD_MULTIPILLER = 2;

	public int index { get; protected set; }

	/// <summary>
	/// When set, IsReadyToPick uses only this check and ignores readyToPick.
	/// </summary>
	protected CoroutineCondition canPick;

	public int startProgress { get; protected set; }

	public int level { get; protected set; }

	protected CoroutineAction levelStartedCallback;

	/// <summary>
	/// Makes total grow by adding the level instead of multiplying by it.
	/// </summary>
	public bool incrementByOne;

	/// <summary>
	/// When set, IsReady in OneRunObjective and the subclasses that inherit it requires progress to
	/// equal total exactly.
	/// </summary>
	public bool strict;

	public bool single { get; protected set; }

	public bool continuous { get; protected set; }

	/// <summary>
	/// The alternative pick check: the objective may be picked once this value reaches the
	/// level-scaled total.
	/// </summary>
	protected SendObject<int> readyToPick;

	protected string _name, _desc;

	protected int _reward;
	protected int _total;

	public virtual int total 
		{
			get 
			{
				// Example with _total 5 and level 3: incrementByOne gives 5 + 3 = 8; otherwise 5 *
				// 3 * 1.5 = 22.5, truncated to 22. Before BindData the level is 0, so the
				// multiplied form yields 0.
				return incrementByOne ? _total + level : (int)(_total * level * TARGET_MULTIPILLER);

			}
		}

	public virtual string name 
		{ 
			get
			{
				// Every "$" in the stored text is replaced with the current total, so the
				// displayed number follows the level.
				return _name.Replace("$", total.ToString());
			}
		}


	public virtual string description 
		{ 
			get
			{
				// Unlike name, the stored text passes through Local.__ before the "$" replacement.
				return Local.__(_desc).Replace("$", total.ToString());
			}
		}

	public virtual int reward
		{
			get
			{
				// Example: _reward 10 at level 3 gives 10 * 3 * 2 = 60.
				return (int)(_reward * level * REWARD_MULTIPILLER);
			}
		}

	public abstract int GetProgress ();
	public abstract int GetActualProgress ();
	public abstract bool IsReady ();
	public abstract Objective Clone ();

	/// <summary>
	/// Checks are tried in order: canPick wins if present, else readyToPick is compared against
	/// total, else the objective is always pickable.
	/// </summary>
	public bool IsReadyToPick()
	{
		if (canPick != null) 
		{
			return canPick.Invoke ();
		}
		
		if (readyToPick != null) 
		{
			 return readyToPick.Invoke() >= total;
		}

		return true;
	}
	public void BindData(ObjectiveData data)
	{
		// Level is clamped to 1..100, so stored data with level 0 or a negative level still gives
		// a nonzero scaled total.
		level = Mathf.Clamp(data.level, 1, 100);
		startProgress = data.startProgress;
	}
}

/// <summary>
/// Progress is the raw value of progressBinding, read again on every call.
/// </summary>
public class OneRunObjective : Objective 
{
	protected SendObject<int> progressBinding;

	public OneRunObjective (string name, string desc, int total, SendObject<int> progressBinding, int reward, int index)
	{
		_name = name;
		_desc = desc;
		_total = total;

		this.progressBinding = progressBinding;
		this.index = index;
		
		_reward = reward;
	}

	public OneRunObjective (string name, string desc, int total, SendObject<int> progressBinding, int reward, int index, CoroutineCondition canPick)
		: this (name, desc, total, progressBinding, reward, index) 
	{
		this.canPick = canPick;
	}

	public OneRunObjective (string name, string desc, int total, SendObject<int> progressBinding, int reward, int index, SendObject<int> readyToPick)
		: this (name, desc, total, progressBinding, reward, index)
	{
		this.readyToPick = readyToPick;
	}

	public override int GetActualProgress ()
	{
		return progressBinding();
	}

	public override int GetProgress ()
	{
		return progressBinding();
	}

	public override bool IsReady ()
	{
		// Example with total 22 and progress 23: non-strict gives ready, strict gives not ready.
		return strict ? GetProgress () == total : GetProgress () >= total;
	}

	/// <summary>
	/// Copies the delegates and the flags; level and startProgress stay unset until BindData. When
	/// readyToPick is null the canPick overload is used, which also works when canPick is null.
	/// </summary>
	public override Objective Clone ()
	{
		if (readyToPick != null) 
		{
			return new OneRunObjective (_name, _desc, _total, progressBinding, _reward, index, readyToPick) { 
				levelStartedCallback = levelStartedCallback, incrementByOne = incrementByOne, strict = strict 
			};
		}
		else 
		{
			return new OneRunObjective (_name, _desc, _total, progressBinding, _reward, index, canPick)
			{ 
				levelStartedCallback = levelStartedCallback, incrementByOne = incrementByOne, strict = strict 
			};
		}
	}
}

/// <summary>
/// The constructors capture startProgress from progressBinding at creation; a later BindData
/// replaces it with the stored value.
/// </summary>
public class ContinuousObjective : OneRunObjective 
{
	public ContinuousObjective(string name, string desc, int total, SendObject<int> progressBinding, int reward, int index)
		: base (name, desc, total, progressBinding, reward, index) 
	{
		startProgress = progressBinding ();
		continuous = true;
	}

	public ContinuousObjective (string name, string desc, int total, SendObject<int> progressBinding, int reward, int index, CoroutineCondition canPick)
		: base (name, desc, total, progressBinding, reward, index, canPick) 
	{
		startProgress = progressBinding ();
		continuous = true;
	}

	public ContinuousObjective(string name, string desc, int total, SendObject<int> progressBinding, int reward, int index, SendObject<int> readyToPick)
		: base (name, desc, total, progressBinding, reward, index, readyToPick)
	{
		startProgress = progressBinding ();
		continuous = true;
	}

	public override int GetProgress ()
	{
		// Example: the binding read 120 at start and reads 135 now, so progress is 15;
		// GetActualProgress still returns 135, and the inherited IsReady compares the 15.
		return progressBinding() - startProgress;
	}

	public override Objective Clone ()
	{
		if (readyToPick != null) 
		{
			return new ContinuousObjective (_name, _desc, _total, progressBinding, _reward, index, readyToPick) 
			{ 
				levelStartedCallback = levelStartedCallback, incrementByOne = incrementByOne, strict = strict
			};
		}
		else 
		{
			return new ContinuousObjective (_name, _desc, _total, progressBinding, _reward, index, canPick)
			{ 
				levelStartedCallback = levelStartedCallback, incrementByOne = incrementByOne, strict = strict 
			};
		}
	}
}

/// <summary>
/// Pass/fail objective: total is fixed at 1, progress is 1 or 0 from the condition, and single is
/// set.
/// </summary>
public class ConditionalObjective : Objective 
{
	protected SendObject<bool> condition;

	public ConditionalObjective(string name, string desc, SendObject<bool> condition, int reward, int index)
	{
		this.condition = condition;
		_name = name;
		_desc = desc;
		_total = 1;
		_reward = reward;
		this.single = true;
		this.index = index;
	}

	public ConditionalObjective (string name, string desc, SendObject<bool> condition, int reward, int index, CoroutineCondition canPick)
		:this(name, desc, condition, reward, index) 
	{
		this.canPick = canPick;
	}

	public ConditionalObjective(string name, string desc, SendObject<bool> condition, int reward, int index, SendObject<int> readyToPick)
		:this (name, desc, condition, reward, index) 
	{
		this.readyToPick = readyToPick;
	}

	public override int GetActualProgress ()
	{
		return condition() ? 1 : 0;
	}

	public override int total 
		{
			get 
			{
				return 1;
			}
		}

	public override int reward
		{
			get
			{
				// Not scaled by level or REWARD_MULTIPILLER, unlike the base.
				return _reward;
			}
		}


	
	public override int GetProgress ()
	{
		return GetActualProgress();
	}

	/// <summary>
	/// Uses the condition directly, so strict and incrementByOne have no effect here.
	/// </summary>
	public override bool IsReady ()
	{
		return condition ();
	}

	public override Objective Clone ()
	{
		// Besides the constructor arguments, only levelStartedCallback is copied.
		if (readyToPick != null) 
		{
			return new ConditionalObjective (_name, _desc, condition, _reward, index, readyToPick) 
			{ 
				levelStartedCallback = levelStartedCallback 
			};
		}
		else 
		{
			return new ConditionalObjective (_name, _desc, condition, _reward, index, canPick)
			{
				levelStartedCallback = levelStartedCallback
			};
		}
	}
}

/// <summary>
/// Progress counts only while the condition holds and reads as 0 otherwise.
/// </summary>
public class ProgressiveConditionalObjective : OneRunObjective 
{
	SendObject<bool> condition;

	public ProgressiveConditionalObjective (string name, string desc, int total, SendObject<int> progressBinding, SendObject<bool> condition, int reward, int index)
		: base(name, desc, total, progressBinding, reward, index)
	{
		this.condition = condition;
		single = false;
	}

	public ProgressiveConditionalObjective (string name, string desc, int total, SendObject<int> progressBinding, SendObject<bool> condition, int reward, int index, CoroutineCondition canPick)
		: base(name, desc, total, progressBinding, reward, index, canPick)
	{
		this.condition = condition;
		single = false;
	}

	public ProgressiveConditionalObjective (string name, string desc, int total, SendObject<int> progressBinding, SendObject<bool> condition, int reward, int index, SendObject<int> readyToPick)
		: base(name, desc, total, progressBinding, reward, index, readyToPick)
	{
		this.condition = condition;
		single = false;
	}

	public override int GetProgress ()
	{
		return condition() ? GetActualProgress() : 0;
	}

	public override bool IsReady ()
	{
		// Readiness needs both the condition and progress of at least total; strict is not
		// consulted.
		return condition() && GetProgress() >= total;
	}

	public override Objective Clone ()
	{
		if (readyToPick != null) 
		{
			return new ProgressiveConditionalObjective (_name, _desc, _total, progressBinding, condition, _reward, index, readyToPick) 
			{ 
				levelStartedCallback = levelStartedCallback, incrementByOne = incrementByOne, strict = strict
			};
		}
		else 
		{
			return new ProgressiveConditionalObjective (_name, _desc, _total, progressBinding, condition, _reward, index, canPick)
			{
				levelStartedCallback = levelStartedCallback, incrementByOne = incrementByOne, strict = strict
			};
		}
	}
}

/// <summary>
/// Progress stays hidden until the raw value reaches the minimum returned by minimalProgress.
/// </summary>
public class ClampedProgressiveObjective : OneRunObjective 
{
	SendObject<int> minimalProgress;

	public ClampedProgressiveObjective (string name, string desc, int total, SendObject<int> progressBinding, SendObject<int> minimalProgress, int reward, int index) 
		: base(name, desc, total, progressBinding, reward, index)
	{
		this.minimalProgress = minimalProgress;
		single = false;
	}

	public ClampedProgressiveObjective (string name, string desc, int total, SendObject<int> progressBinding, SendObject<int> minimalProgress, int reward, int index, CoroutineCondition canPick) 
		: base(name, desc, total, progressBinding, reward, index, canPick)
	{
		this.minimalProgress = minimalProgress;
		single = false;
	}

	public ClampedProgressiveObjective (string name, string desc, int total, SendObject<int> progressBinding, SendObject<int> minimalProgress, int reward, int index, SendObject<int> readyToPick) 
		: base(name, desc, total, progressBinding, reward, index, readyToPick)
	{
		this.minimalProgress = minimalProgress;
		single = false;
	}

	public override int GetProgress ()
	{
		int progress = GetActualProgress ();
		// Example: a minimum of 10 with raw 7 gives 0, and raw 12 gives 12. Equality counts, and
		// the inherited IsReady then applies the strict rule to this value.
		return minimalProgress () <= progress ? progress : 0;
	}

	public override Objective Clone ()
	{
		if (readyToPick != null) 
		{
			return new ClampedProgressiveObjective (_name, _desc, _total, progressBinding, minimalProgress, _reward, index, readyToPick) 
			{
				levelStartedCallback = levelStartedCallback, incrementByOne = incrementByOne, strict = strict
			};
		}
		else 
		{
			return new ClampedProgressiveObjective (_name, _desc, _total, progressBinding, minimalProgress, _reward, index, canPick)
			{ 
				levelStartedCallback = levelStartedCallback, incrementByOne = incrementByOne, strict = strict
			};
		}
	}
}

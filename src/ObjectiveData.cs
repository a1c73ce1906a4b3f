using System;

// The saved part of an objective: which one, at what level, from what progress.
[Serializable]
public class ObjectiveData
{
	public int index;
	public int level;
	public int startProgress;
}

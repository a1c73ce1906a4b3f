using UnityEngine;

// A reminder: shows its image while its listener counts something to do.
public class GameEvent
{
	IGameEventListener listener;
	GameObject reminder;

	public GameEvent(IGameEventListener listener, GameObject reminder)
	{
		this.listener = listener;
		this.reminder = reminder;
	}

	public int GetEventCount()
	{
		int count = listener.GetEventCount();
		reminder.SetActive(count > 0);
		return count;
	}
}

using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DUI;

public class GameEvent
{
	public GameEvent(IGameEventListener listener, GameObject reminder) { throw new System.NotImplementedException(); }
	public int GetEventCount() { throw new System.NotImplementedException(); }
}

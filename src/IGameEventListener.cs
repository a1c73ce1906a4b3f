// Something a reminder (GameEvent) asks how many things are waiting for the player.
public interface IGameEventListener
{
	int GetEventCount();
}

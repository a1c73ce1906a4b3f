// Something a manager sets up once, when the game starts.
public interface IInitializable
{
	void Init();
}

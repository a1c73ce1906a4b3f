using UnityEngine;

public class GemManager : MonoBehaviour
{
	// A damaged save can hold a negative gem total: start from zero instead.
	public void Init()
	{
		if (Game.playerStats.gems < 0)
		{
			Debug.LogWarning(string.Format("Gem total was {0}, set to 0.", Game.playerStats.gems));
			Game.playerStats.gems = 0;
		}
	}
}

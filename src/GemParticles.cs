using UnityEngine;

// The gems that fly to the gem total when gems are given from a place on screen (GemCount.SetGemCount).
public class GemParticles : MonoBehaviour
{
	public int count = 10;

	public void Emit(RectTransform source)
	{
		transform.position = source.position;
		GetComponent<ParticleSystem>().Emit(count);
	}
}

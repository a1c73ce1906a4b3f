/*
 * Start finds the scene's Face and calls Init on every PlayerPart it finds. Each Space press then
 * steps the Face through its states in enum order.
 */
using UnityEngine;


public class Test : MonoBehaviour
{
	public Spawner spawner;


	[SerializeField]
	public float angle;


	public float rad = 30f;
	public float density = 30f;




	public PoolTest preafab;
    ObjectPool<PoolTest> pool;

	float h;
	float s;
	float v;

	Face face;

	int state;


	public Test pooledObject { get { return this; } }

	void Start ()
    {
		face = GameObject.FindObjectOfType<Face>();

        var parts = GameObject.FindObjectsOfType<PlayerPart>();
        foreach (var part in parts)
        {
            part.Init();
        }
    }

	void Update ()
    {
		if (Input.GetKeyDown(KeyCode.Space))
        {
			// Post-increment sends the current counter and then advances it: with three states,
			// presses send 0, 1 and 2, and then the counter wraps back to 0.
			face.SetState((Face.FaceState)state++, -1f, true);
			if (state >= System.Enum.GetValues(typeof(Face.FaceState)).Length)
				state = 0;
        }
	}
		
	public void Init()
	{
		Debug.Log("initiated");
	}

	public void Pick()
	{
		Debug.Log("picked");
	}

	public void Reset()
	{
		Debug.Log("reseted");
	}
}

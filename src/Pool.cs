using UnityEngine;

// A fixed set of copies of a prefab, made once and handed out in turn (the oldest comes back first).
// Pooled things are shown and hidden by their renderers (PickRenderer / ResetRenderers).
public class Pool<T> where T : Component
{
	T[] _objects;
	Transform[] _transforms;
	Renderer[] renderers;
	int next;

	public Pool(GameObject prefab, int size, Transform parent = null)
	{
		_objects = new T[size];
		_transforms = new Transform[size];
		renderers = new Renderer[size];
		for (int i = 0; i < size; i++)
		{
			GameObject copy = Object.Instantiate(prefab);
			copy.transform.SetParent(parent);
			_objects[i] = copy.GetComponent<T>();
			_transforms[i] = copy.transform;
			renderers[i] = copy.GetComponent<Renderer>();
		}
	}

	public T[] objects
	{
		get { return _objects; }
	}

	public Transform[] transforms
	{
		get { return _transforms; }
	}

	// The next instance in turn.
	public T Pick()
	{
		T picked = _objects[next];
		next = (next + 1) % _objects.Length;
		return picked;
	}

	public T Pick(Transform parent)
	{
		T picked = Pick();
		picked.transform.SetParent(parent);
		return picked;
	}

	public T Pick(Vector3 position, Quaternion rotation, Transform parent)
	{
		T picked = Pick(parent);
		picked.transform.position = position;
		picked.transform.rotation = rotation;
		return picked;
	}

	// The next instance, moved to position and shown.
	public T PickRenderer(Vector3 position)
	{
		Renderer renderer = renderers[next];
		T picked = Pick();
		picked.transform.position = position;
		if (renderer != null)
			renderer.enabled = true;
		return picked;
	}

	// Hides every instance; handing out starts again from the first.
	public void ResetRenderers()
	{
		for (int i = 0; i < renderers.Length; i++)
			if (renderers[i] != null)
				renderers[i].enabled = false;
		next = 0;
	}
}

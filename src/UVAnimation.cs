using System;

// A named uv animation of a DynamicMesh (the mesh keeps them by name).
[Serializable]
public class UVAnimation
{
	public string name;
}

using UnityEngine;

// Something that can remember its local pose and go back to it.
public interface ILocalPositionSaver
{
	Vector3 savedLocalPosition { get; set; }
	void SaveLocalPosition();
	void RestoreLocalPosition();
}

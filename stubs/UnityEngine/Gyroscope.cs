// Stand-in for Unity's Gyroscope: a device that never turns (rotationRate stays zero).
namespace UnityEngine
{
	public sealed class Gyroscope
	{
		public bool enabled { get; set; }
		public Vector3 rotationRate { get { return new Vector3(0f, 0f, 0f); } }
	}
}

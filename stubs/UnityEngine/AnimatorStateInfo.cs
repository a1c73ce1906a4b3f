// Stand-in for Unity's AnimatorStateInfo: the state's name, length and normalized time (1 = played once).
namespace UnityEngine
{
	public struct AnimatorStateInfo
	{
		readonly string stateName;

		public AnimatorStateInfo(string name, float normalizedTime, float length)
		{
			stateName = name;
			this.normalizedTime = normalizedTime;
			this.length = length;
		}

		public float normalizedTime { get; }
		public float length { get; }

		public bool IsName(string name) { return stateName == name; }
	}
}

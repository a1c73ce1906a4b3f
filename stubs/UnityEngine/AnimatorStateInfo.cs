// Stand-in for Unity's AnimatorStateInfo: the state's length and normalized time (1 = played once).
namespace UnityEngine
{
	public struct AnimatorStateInfo
	{
		/// <summary>
		/// Unity's AnimatorStateInfo offers no such constructor.
		/// </summary>
		public AnimatorStateInfo(float normalizedTime, float length)
		{
			this.normalizedTime = normalizedTime;
			this.length = length;
		}

		public float normalizedTime { get; }
		public float length { get; }
	}
}

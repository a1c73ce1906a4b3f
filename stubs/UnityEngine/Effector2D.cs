// Stand-in for Unity's 2D effectors: they hold their settings; Physics2D does not apply them.
namespace UnityEngine
{
	public class Effector2D : Behaviour { }

	public sealed class PointEffector2D : Effector2D
	{
		float m_ForceMagnitude;

		// Positive pushes bodies away from the effector, negative pulls them in.
		public float forceMagnitude { get { return m_ForceMagnitude; } set { m_ForceMagnitude = value; } }
	}
}

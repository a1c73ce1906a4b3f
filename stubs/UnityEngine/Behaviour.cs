// Stand-in for Unity's Behaviour: the enabled switch (scripts get OnEnable/OnDisable when it changes while active).
namespace UnityEngine
{
	public class Behaviour : Component
	{
		internal bool enabledField = true;

		public bool enabled
		{
			get { return enabledField; }
			set
			{
				if (enabledField == value) return;
				enabledField = value;
				if (this is MonoBehaviour mb) Scene.Reconcile(mb);
			}
		}
	}
}

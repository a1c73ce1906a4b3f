// Stand-in for Unity's MeshFilter: holds the shared mesh; `mesh` gives this filter its own copy on first use, as in Unity.
namespace UnityEngine
{
	public sealed class MeshFilter : Component
	{
		Mesh shared;
		[System.NonSerialized] bool ownsShared;   // `shared` is this filter's own copy (a clone starts without one, as in Unity)

		public Mesh sharedMesh
		{
			get { return shared; }
			set { shared = value; ownsShared = false; }
		}

		public Mesh mesh
		{
			get
			{
				if (!ownsShared || shared == null)
				{
					var copy = new Mesh();
					if (shared != null)
					{
						shared.CopyTo(copy);
						copy.name = shared.name + " Instance";
					}
					shared = copy;
					ownsShared = true;
				}
				return shared;
			}
			set
			{
				shared = value;
				ownsShared = true;
			}
		}
	}
}

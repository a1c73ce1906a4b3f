// Stand-in for Unity's Collision2D, ContactPoint2D and RaycastHit2D: what Physics2D reports about a contact or a ray hit.
namespace UnityEngine
{
	// Given to OnCollisionEnter2D of one side: `gameObject`/`transform` are the other side's.
	public class Collision2D
	{
		readonly Collider2D _collider;
		readonly Rigidbody2D _rigidbody;
		readonly Vector2 _relativeVelocity;
		readonly ContactPoint2D[] _contacts;

		internal Collision2D(Collider2D other, Rigidbody2D otherBody, Vector2 relativeVelocity, Vector2 point, Vector2 normal)
		{
			_collider = other;
			_rigidbody = otherBody;
			_relativeVelocity = relativeVelocity;
			_contacts = new[] { new ContactPoint2D(point, normal) };
		}

		public GameObject gameObject { get { return _rigidbody != null ? _rigidbody.gameObject : _collider.gameObject; } }
		public Transform transform { get { return gameObject.transform; } }

		// The other side's velocity minus this side's, at the moment they met.
		public Vector2 relativeVelocity { get { return _relativeVelocity; } }

		// One contact: the middle of the overlap, with the normal pointing from the other collider toward this one.
		public ContactPoint2D[] contacts { get { return _contacts; } }
	}

	public struct ContactPoint2D
	{
		readonly Vector2 _point, _normal;

		internal ContactPoint2D(Vector2 point, Vector2 normal)
		{
			_point = point;
			_normal = normal;
		}

		public Vector2 point { get { return _point; } }
		public Vector2 normal { get { return _normal; } }
	}

	public struct RaycastHit2D
	{
		readonly Collider2D _collider;
		readonly float _distance;

		internal RaycastHit2D(Collider2D collider, float distance)
		{
			_collider = collider;
			_distance = distance;
		}

		public Collider2D collider { get { return _collider; } }
		public float distance { get { return _distance; } }
	}
}

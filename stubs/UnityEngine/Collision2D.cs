// Stand-in for Unity's Collision2D, ContactPoint2D and RaycastHit2D: what Physics2D reports about a contact or a ray hit.
using System;

namespace UnityEngine
{
	// Given to OnCollisionEnter2D of one side: `collider`/`rigidbody`/`gameObject`/`transform` are the other side's,
	// `otherCollider`/`otherRigidbody` this side's (Unity's naming).
	public class Collision2D
	{
		readonly Collider2D _collider, _otherCollider;
		readonly Rigidbody2D _rigidbody, _otherRigidbody;
		readonly Vector2 _relativeVelocity;
		readonly ContactPoint2D[] _contacts;

		internal Collision2D(Collider2D own, Rigidbody2D ownBody, Collider2D other, Rigidbody2D otherBody, Vector2 relativeVelocity, Vector2 point, Vector2 normal)
		{
			_otherCollider = own;
			_otherRigidbody = ownBody;
			_collider = other;
			_rigidbody = otherBody;
			_relativeVelocity = relativeVelocity;
			_contacts = new[] { new ContactPoint2D(point, normal, other, own) };
		}

		public Collider2D collider { get { return _collider; } }
		public Collider2D otherCollider { get { return _otherCollider; } }
		public Rigidbody2D rigidbody { get { return _rigidbody; } }
		public Rigidbody2D otherRigidbody { get { return _otherRigidbody; } }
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
		readonly Collider2D _collider, _otherCollider;

		internal ContactPoint2D(Vector2 point, Vector2 normal, Collider2D collider, Collider2D otherCollider)
		{
			_point = point;
			_normal = normal;
			_collider = collider;
			_otherCollider = otherCollider;
		}

		public Vector2 point { get { return _point; } }
		public Vector2 normal { get { return _normal; } }
		public Collider2D collider { get { return _collider; } }
		public Collider2D otherCollider { get { return _otherCollider; } }
	}

	public struct RaycastHit2D
	{
		readonly Collider2D _collider;
		readonly Vector2 _point, _normal;
		readonly float _distance, _fraction;

		internal RaycastHit2D(Collider2D collider, Vector2 point, Vector2 normal, float distance, float fraction)
		{
			_collider = collider;
			_point = point;
			_normal = normal;
			_distance = distance;
			_fraction = fraction;
		}

		public Collider2D collider { get { return _collider; } }
		public Rigidbody2D rigidbody { get { return _collider != null ? _collider.attachedRigidbody : null; } }
		public Transform transform { get { return _collider != null ? _collider.transform : null; } }
		public Vector2 point { get { return _point; } }
		public Vector2 normal { get { return _normal; } }
		public float distance { get { return _distance; } }
		public float fraction { get { return _fraction; } }

		// True when something was hit (as Unity).
		public static implicit operator bool(RaycastHit2D hit) { return hit._collider != null; }
	}
}

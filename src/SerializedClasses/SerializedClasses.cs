/*
 * Holds serializable snapshots of Unity values and components. Struct wrappers copy a value's
 * fields into plain floats and ints and rebuild the value with GetValue. Component wrappers
 * capture state with Update, which their constructors call, and write it back onto a live
 * component with Process. SCStack keys such snapshots by string.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace SerializedClasses
{
	public static class SCHelper
	{
		public static List<Transform> spawned;
		public static void Serialize (object target, string path)
		{
		}

		public static T Deserialize<T>(string path)
		{
			return default(T);
		}
	}
	[Serializable]
	public abstract class SCObject
	{
		/// <summary>
		/// ID appears in the warning logged when Process(GameObject) finds no matching component.
		/// </summary>
		public string ID;
	
		public virtual void Serialize(string path)
		{
			SCHelper.Serialize(this, path);
		}
	}

	[Serializable]
	public abstract class SCStruct<T> : SCObject where T : struct
	{
		/// <summary>
		/// Builds a new struct from the stored fields on each call.
		/// </summary>
		public abstract T GetValue();
	}

	[Serializable]
	public abstract class SCComponent <T> : SCObject where T : Component
	{
		public string name;
		/// <summary>
		/// Only the component's object name is stored here; each shown subclass constructor
		/// captures the rest by calling Update.
		/// </summary>
		public SCComponent(T g)
		{
			name = g.name;
		}
		
	
		public abstract void Update(T target);
		public abstract void Process(T source);
		
		/// <summary>
		/// Looks up the T component on the object; if it is absent, a warning names the type, the
		/// object, the stored name and the ID, and nothing is changed.
		/// </summary>
		public void Process(GameObject source)
		{
			T t = source.GetComponent<T>();
			if(t != null)
				Process(t);
			else
				Debug.LogWarning(string.Format("{0} component is not found on {1}. Name: {2}, ID: {3}", typeof(T).Name, source.name, this.name, this.ID));
		}
	}

	[Serializable]
	public class SCQuaternion : SCStruct<Quaternion>
	{
		float x;
		float y;
		float z;
		float w;
		
		public SCQuaternion(Quaternion q)
		{
			x = q.x;
			y = q.y;
			z = q.z;
			w = q.w;
		}
		
		public override Quaternion GetValue ()
		{
			return new Quaternion(x, y, z, w);	
		}
	}
	
	[Serializable]
	public class SCVector3 : SCStruct<Vector3>
	{
		float x;
		float y;
		float z;
		public SCVector3(Vector3 source)
		{
			x = source.x;
			y = source.y;
			z = source.z;
		}
		
		public override Vector3 GetValue ()
		{
			return new Vector3(x,y,z);
		}
	}
	
	[Serializable]
	public class SCColor : SCStruct<Color>
	{
		float r;
		float g;
		float b;
		float a;
		
		public SCColor(Color color)
		{
			r = color.r;
			g = color.g;
			b = color.b;
			a = color.a;
		}
		
		public override Color GetValue ()
		{
			return new Color(r,g,b,a);
		}
	}
	
	[Serializable]
	public class SCBoneWeight : SCStruct<BoneWeight>
	{
		/// <summary>
		/// Four weights and four bone indices are kept in the same slot order as BoneWeight.
		/// </summary>
		float w0;
		float w1;
		float w2;
		float w3;
		
		int b0;
		int b1;
		int b2;
		int b3;

		public SCBoneWeight(BoneWeight weight)
		{
			w0 = weight.weight0;
			w1 = weight.weight1;
			w2 = weight.weight2;
			w3 = weight.weight3;
			b0 = weight.boneIndex0;
			b1 = weight.boneIndex1;
			b2 = weight.boneIndex2;
			b3 = weight.boneIndex3;
		}

		public override BoneWeight GetValue ()
		{
			return new BoneWeight()
			{
				boneIndex0 = b0,
				boneIndex1 = b1,
				boneIndex2 = b2,
				boneIndex3 = b3,
				weight0 = w0,
				weight1 = w1,
				weight2 = w2,
				weight3 = w3
			};
		}
	}
	
	[Serializable]
	public class SCTransform : SCComponent<Transform>
	{
		public SCQuaternion localRotation;
		public SCVector3 localPosition;
		public SCVector3 localEuler;
		public SCVector3 localScale;
		
		public SCTransform(Transform source) : base(source)
		{
			Update(source);
		}

		/// <summary>
		/// Values are applied in local space, relative to the transform's current parent.
		/// </summary>
		public override void Process(Transform source)
		{
			source.localPosition = localPosition.GetValue();
			source.localRotation = localRotation.GetValue();
			source.localScale = localScale.GetValue();
			// Euler angles are written after localRotation, so they set the final rotation.
			source.localEulerAngles = localEuler.GetValue();
		}

		public override void Update(Transform target)
		{
			localRotation = new SCQuaternion(target.localRotation);
			localPosition = new SCVector3(target.localPosition);
			localScale = new SCVector3(target.localScale);
			localEuler = new SCVector3(target.localEulerAngles);
		}
	}
	
	[Serializable]
	public class SCSkinnedMesh : SCComponent<SkinnedMeshRenderer>
	{
		SCTransform[] bones;
		
		public SCSkinnedMesh(SkinnedMeshRenderer source) : base(source)
		{
			Update(source);
		}
		
		public override void Process (SkinnedMeshRenderer source)
		{
			// A bone count that differs from the snapshot logs a warning and leaves every bone
			// untouched; otherwise bones are matched by index.
			if (source.bones.Length != bones.Length)
			{
				Debug.LogWarning("Skinned mesh bones' count does not match with serialized class bones");
				return;
			}
			for (int i = 0; i < bones.Length; i++) 
			{
				bones[i].Process(source.bones[i].transform);
			}
		}

		public override void Update(SkinnedMeshRenderer source)
		{
			// The snapshot array is rebuilt when missing or sized differently, e.g. 3 stored bones
			// against 4 on the renderer; otherwise each stored bone is refreshed in place.
			if (bones == null || source.bones.Length != bones.Length)
			{
				bones = new SCTransform[source.bones.Length];
				for (int i = 0; i < bones.Length; i++)
				{
					bones[i] = new SCTransform(source.bones[i].transform);
				}
				return;
			}
			for (int i = 0; i < bones.Length; i++)
			{
				bones[i].Update(source.bones[i].transform);
			}
		}
	}
	
	[Serializable]
	public class SCHingeJoint2D : SCComponent<HingeJoint2D>
	{
		string connectedBody;
		SCVector3 anchor , connectedAnchor;
		bool useLimits, useMotor;
		float min, max, speed, force;
		
		public SCHingeJoint2D(HingeJoint2D source) : base(source)
		{
			Update(source);
		}

		public override void Process(HingeJoint2D source)
		{
			source.anchor = anchor.GetValue();
			source.connectedAnchor = connectedAnchor.GetValue();
			// Limits and motor are structs, so new values are assigned whole rather than edited in
			// place.
			source.limits = new JointAngleLimits2D(){max=max, min=min};
			source.motor = new JointMotor2D(){maxMotorTorque=force, motorSpeed=speed};
			source.useLimits = useLimits;
			source.useMotor = useMotor;
		}

		public override void Update(HingeJoint2D source)
		{
			// The 2D anchors pass through SCVector3 with z set to 0 and lose z again when written
			// back.
			anchor = new SCVector3(source.anchor);
			connectedAnchor = new SCVector3(source.connectedAnchor);
			useMotor = source.useMotor;
			useLimits = source.useLimits;
			max = source.limits.max;
			min = source.limits.min;
			speed = source.motor.motorSpeed;
			force = source.motor.maxMotorTorque;
		}
	}	
	
	[Serializable]
	public class SCPolygonCollider2D : SCComponent<PolygonCollider2D>
	{
		SCVector3[] points;
		float bounciness;
		float friction;

		
		public SCPolygonCollider2D(PolygonCollider2D source) : base(source)
		{
			Update(source);
		}

		public override void Process(PolygonCollider2D source)
		{
			// Stored points are converted back to Vector2, dropping z, and they replace path 0
			// only.
			Vector2[] ps = new Vector2[points.Length];
			for (int i = 0; i < points.Length; i++) 
				ps[i] = points[i].GetValue();
			
			source.SetPath(0, ps);
			
			// The shared physics material is edited in place, which affects every collider using
			// it; with no material, the stored values are not applied.
			if (source.sharedMaterial != null)
			{
				source.sharedMaterial.bounciness = bounciness;
				source.sharedMaterial.friction = friction;
			}
		}

		public override void Update(PolygonCollider2D source)
		{
			points = new SCVector3[source.points.Length];
			for (int i = 0; i < source.points.Length; i++) 
				points[i] = new SCVector3(source.points[i]);
			
			// Without a material, bounciness and friction keep their previous values, which are 0
			// on a new snapshot.
			if (source.sharedMaterial != null)
			{
				bounciness = source.sharedMaterial.bounciness;
				friction = source.sharedMaterial.friction;
			}
		}
	}
	
	[Serializable]
	public class SCStack : SCObject
	{
		public Dictionary<string, SCObject> objects;
		public SCStack (int capacity)
		{
			objects = new Dictionary<string, SCObject>(capacity);
		}
		
		/// <summary>
		/// A duplicate key throws, as Dictionary.Add does.
		/// </summary>
		public void Add(SCObject obj, string key)
		{
			objects.Add(key, obj);
		}
		
		public SCObject Get(string key)
		{
			// A missing key throws KeyNotFoundException.
			return objects[key];
		}
		
		/// <summary>
		/// Values are yielded lazily in dictionary order; changing objects during enumeration
		/// throws.
		/// </summary>
		public IEnumerable GetObjects ()
		{
			foreach (var pair in objects) {
				yield return pair.Value;
			}
		}
	}
}

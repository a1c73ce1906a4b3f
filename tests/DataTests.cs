// Public-call jobs 28-29 of jobs.md: the serialized component snapshots and Serializator's round trips.
using System;
using System.IO;
using System.Linq;
using SerializedClasses;
using UnityEngine;
using Xunit;

/// <summary>
/// No Dispose here: each test removes the keys and files it wrote itself.
/// </summary>
public class DataTests
{
	// Saves go to a scratch folder, never to the player's own (unless a run already chose one).
	static DataTests()
	{
		// A static constructor runs before any member of the class is used, so the variable is in
		// place before the first save. An already set value is left alone.
		if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("SLOTH_DATA_PATH")))
			Environment.SetEnvironmentVariable("SLOTH_DATA_PATH", Path.Combine(Path.GetTempPath(), "cosmic-sloth-tests"));
	}

	/// <summary>
	/// The leading slash lets the key be appended straight to Application.persistentDataPath as a
	/// file name. The "N" format gives 32 hex digits with no hyphens, so each call yields a name no
	/// earlier run has left behind.
	/// </summary>
	static string Unique(string stem)
	{
		return "/" + stem + "-" + Guid.NewGuid().ToString("N");
	}

	[Fact]
	public void SerializedClasses_CaptureTransformHingeAndColliderAndPutThemBack()
	{
		var go = new GameObject("part");
		Transform t = go.transform;
		t.localPosition = new Vector3(1, 2, 3);
		t.localScale = new Vector3(2, 2, 2);
		t.localEulerAngles = new Vector3(0, 0, 30);
		// Each snapshot is taken here, before the values below are overwritten, so the asserts can
		// only pass if Process writes the captured values back.
		var transformState = new SCTransform(t);

		go.AddComponent<Rigidbody2D>();
		HingeJoint2D hinge = go.AddComponent<HingeJoint2D>();
		hinge.anchor = new Vector2(0.5f, 0);
		hinge.limits = new JointAngleLimits2D { min = -10, max = 20 };
		hinge.useLimits = true;
		hinge.connectedAnchor = new Vector2(0, 1);
		hinge.motor = new JointMotor2D { motorSpeed = 30, maxMotorTorque = 5 };
		hinge.useMotor = true;
		var hingeState = new SCHingeJoint2D(hinge);

		PolygonCollider2D collider = go.AddComponent<PolygonCollider2D>();
		Vector2[] outline = { new Vector2(0, 0), new Vector2(1, 0), new Vector2(0, 1) };
		collider.points = outline;
		collider.sharedMaterial = new PhysicsMaterial2D { bounciness = 0.3f, friction = 0.7f };
		var colliderState = new SCPolygonCollider2D(collider);

		SkinnedMeshRenderer skin = go.AddComponent<SkinnedMeshRenderer>();
		Transform bone = new GameObject("bone").transform;
		bone.localPosition = new Vector3(0, 1, 0);
		Transform bone2 = new GameObject("bone2").transform;
		bone2.localPosition = new Vector3(2, 0, 0);
		skin.bones = new[] { bone, bone2 };
		var skinState = new SCSkinnedMesh(skin);

		t.localPosition = Vector3.zero;
		t.localScale = Vector3.one;
		t.localEulerAngles = Vector3.zero;
		hinge.anchor = Vector2.zero;
		hinge.limits = new JointAngleLimits2D();
		hinge.useLimits = false;
		hinge.connectedAnchor = Vector2.zero;
		hinge.motor = new JointMotor2D();
		hinge.useMotor = false;
		// Four points replace the three captured, so restoring must also bring back the count.
		collider.points = new[] { new Vector2(5, 5), new Vector2(6, 5), new Vector2(5, 6), new Vector2(6, 6) };
		// The chained assignment zeroes both bounciness and friction of the same material the
		// snapshot read.
		collider.sharedMaterial.bounciness = collider.sharedMaterial.friction = 0;
		bone.localPosition = bone2.localPosition = Vector3.zero;

		transformState.Process(t);
		hingeState.Process(go);
		colliderState.Process(collider);
		skinState.Process(skin);
		Assert.Equal(new Vector3(1, 2, 3), t.localPosition);
		Assert.Equal(new Vector3(2, 2, 2), t.localScale);
		// The angle goes through a quaternion and back, so it is compared to three decimals rather
		// than exactly.
		Assert.Equal(30f, t.localEulerAngles.z, 3);
		Assert.Equal(new Vector2(0.5f, 0), hinge.anchor);
		Assert.Equal(-10f, hinge.limits.min);
		Assert.Equal(20f, hinge.limits.max);
		Assert.True(hinge.useLimits);
		Assert.Equal(new Vector2(0, 1), hinge.connectedAnchor);
		Assert.Equal(30f, hinge.motor.motorSpeed);
		Assert.Equal(5f, hinge.motor.maxMotorTorque);
		Assert.True(hinge.useMotor);
		Assert.Equal(outline, collider.points);
		Assert.Equal(0.3f, collider.sharedMaterial.bounciness);
		Assert.Equal(0.7f, collider.sharedMaterial.friction);
		Assert.Equal(new Vector3(0, 1, 0), bone.localPosition);
		Assert.Equal(new Vector3(2, 0, 0), bone2.localPosition);
		// A bone weight must come back equal, field by field, through SCBoneWeight.GetValue.
		var weight = new BoneWeight { boneIndex0 = 2, boneIndex1 = 1, weight0 = 0.75f, weight1 = 0.25f };
		Assert.Equal(weight, new SCBoneWeight(weight).GetValue());

		var stack = new SCStack(3);
		stack.Add(transformState, "transform");
		stack.Add(hingeState, "hinge");
		// Get by name returns the very instance added, and GetObjects yields both entries.
		Assert.Same(hingeState, stack.Get("hinge"));
		Assert.Equal(2, stack.GetObjects().Cast<object>().Count());
	}

	[Fact]
	public void Serializator_RoundTripsThroughPlayerPrefsXmlBinaryFilesAndBytes()
	{
		var saved = new ObjectiveData { index = 7, level = 2, startProgress = 40 };
		string key = Unique("objective");

		// The JSON form is stored in PlayerPrefs under the key. The XML and binary forms go to
		// files named key + ".xml" and key + ".dat" under the data path, as the cleanup below
		// shows.
		Serializator.SerializeJSON(saved, key);
		ObjectiveData fromPrefs = Serializator.DeserializeJSON<ObjectiveData>(key);
		Serializator.SerializeXml<ObjectiveData>(saved, key);
		Assert.True(Serializator.FileExists(key + ".xml"));
		ObjectiveData fromXml = Serializator.DeserizlizeXml<ObjectiveData>(key);
		Serializator.SerializeBinary(saved, key);
		ObjectiveData fromBinary = Serializator.DeserializeBinary<ObjectiveData>(key);
		ObjectiveData fromBytes = Serializator.DeSerializeFromByteArray<ObjectiveData>(Serializator.SerializeToByteArray(saved));

		foreach (ObjectiveData loaded in new[] { fromPrefs, fromXml, fromBinary, fromBytes })
		{
			// NotSame proves each reader built a new object rather than handing back the saved
			// one.
			Assert.NotSame(saved, loaded);
			Assert.Equal(7, loaded.index);
			Assert.Equal(2, loaded.level);
			Assert.Equal(40, loaded.startProgress);
		}
		PlayerPrefs.DeleteKey(key);
		File.Delete(Application.persistentDataPath + key + ".xml");
		File.Delete(Application.persistentDataPath + key + ".dat");
	}

	[Fact]
	public void Serializator_AnswersDefaultForWhatWasNeverSaved()
	{
		string missing = Unique("missing");
		// Each reader gives null for a key or file that was never written, and the byte reader
		// does the same for an empty array.
		Assert.Null(Serializator.DeserializeJSON<ObjectiveData>(missing));
		Assert.False(Serializator.FileExists(missing + ".xml"));
		Assert.Null(Serializator.DeserizlizeXml<ObjectiveData>(missing));
		Assert.Null(Serializator.DeserializeBinary<ObjectiveData>(missing));
		Assert.Null(Serializator.DeSerializeFromByteArray<ObjectiveData>(new byte[0]));
	}
}

// Public-call jobs 19-27 of jobs.md: the game's geometry, meshes, bodies and spawning, with inputs made here.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class GeometryTests
{
	// A square from (0,0) to (size,size), counter-clockwise.
	static Vector2[] Square(float size)
	{
		return new[] { new Vector2(0, 0), new Vector2(size, 0), new Vector2(size, size), new Vector2(0, size) };
	}

	static Vector3[] Square3(float size)
	{
		return Square(size).Select(p => (Vector3)p).ToArray();
	}

	static void Near(Vector3 expected, Vector3 actual, int digits = 3)
	{
		Assert.Equal(expected.x, actual.x, digits);
		Assert.Equal(expected.y, actual.y, digits);
		Assert.Equal(expected.z, actual.z, digits);
	}

	// A unit square mesh of two clockwise triangles, its uvs its corners scaled by uvScale.
	static Mesh SquareMesh(float uvScale)
	{
		var mesh = new Mesh();
		// With corners in this order, (0,0),(0,1),(1,1) and (1,1),(1,0),(0,0) both wind clockwise
		// (cross product -1).
		Vector3[] corners = { new Vector3(0, 0), new Vector3(0, 1), new Vector3(1, 1), new Vector3(1, 0) };
		mesh.vertices = corners;
		mesh.uv = corners.Select(c => (Vector2)c * uvScale).ToArray();
		mesh.normals = corners.Select(c => Vector3.forward).ToArray();
		mesh.triangles = new[] { 0, 1, 2, 2, 3, 0 };
		return mesh;
	}

	// Left corners (x=0) on bone 0, right ones (x=1) on bone 1, as an artist's skinned mesh comes.
	static BoneWeight[] LeftAndRight(Mesh mesh)
	{
		// (int)v.x gives bone 0 at x=0 and bone 1 at x=1, each with the whole weight.
		return mesh.vertices.Select(v => new BoneWeight { boneIndex0 = (int)v.x, weight0 = 1 }).ToArray();
	}

	// A skin at (10,0) on that mesh (uv half the local point). Its list of uv animations is serialized on the game's prefabs;
	// DynamicSkinnedMesh.Create cannot set it before its own Initilize, so the skin is built as a prefab would be.
	static DynamicSkinnedMesh Skin(params DynamicBody[] bones)
	{
		var go = new GameObject("skin");
		go.transform.position = new Vector3(10, 0);
		DynamicSkinnedMesh skin = go.AddComponent<DynamicSkinnedMesh>();
		skin.animations = new List<UVAnimation>();
		skin.GetComponent<SkinnedMeshRenderer>().sharedMesh = SquareMesh(0.5f);
		skin.bones = bones.ToList();
		skin.Initilize();
		return skin;
	}

	static DynamicBox Box(Vector2 at, Vector2 size)
	{
		DynamicBox box = DynamicBox.CreateBox("box");
		box.transform.position = at;
		box.boxCollider.size = size;
		return box;
	}

	[Fact]
	public void Polygon2_FindsInsideAreaCentreClosestPointAndSlicesAlongAPath()
	{
		Transform parent = new GameObject("poly2").transform;
		parent.position = new Vector3(100, 0, 0);
		// The points are local to the parent at (100,0): Contains and the slice path take world
		// points, GetIntersection takes local ones.
		var poly = new Polygon2(Square(10), parent);

		Assert.True(poly.Contains(new Vector2(105, 5)));
		Assert.False(poly.Contains(new Vector2(111, 5)));
		Assert.Equal(100f, poly.GetSquare(), 3);
		Near(new Vector2(105, 5), poly.GetCenter(Space.World));
		// (102,-3) lies below the bottom side, so its nearest point is straight up at y=0.
		Near(new Vector2(102, 0), poly.GetClosestPoint(new Vector2(102, -3)));
		Vector2 hit;
		Assert.True(poly.GetIntersection(new Vector2(5, 5), new Vector2(5, 15), out hit));
		Near(new Vector2(5, 10), hit);

		// The path crosses the bottom at x=3 and the top at x=6 (world x 103 and 106).
		Polygon2 piece;
		// The slope is 3.6 across per 12 up, so x is 102.7+0.3=103 at y=0 and 102.7+3.3=106 at
		// y=10. The left trapezoid is (3+6)/2*10=45 and the rest is 55.
		Assert.True(poly.Slice(out piece, new List<Vector2> { new Vector2(102.7f, -1), new Vector2(106.3f, 11) }));
		Assert.Equal(55f, poly.GetSquare(), 2);
		Assert.Equal(45f, piece.GetSquare(), 2);
		Assert.True(piece.Contains(new Vector2(101, 5)));
		Assert.True(poly.Contains(new Vector2(109, 5)));
		Assert.False(poly.Contains(new Vector2(101, 5)));
	}

	[Fact]
	public void Polygon3_FindsInsideAreaCentreClosestPointAndSlicesAlongASegment()
	{
		Transform parent = new GameObject("poly3").transform;
		parent.position = new Vector3(0, 50, 0);
		// Parent at (0,50): local (x,y) is world (x,y+50).
		var poly = new Polygon3(Square3(10), parent);

		Assert.True(poly.Contains(new Vector3(5, 55)));
		Assert.False(poly.Contains(new Vector3(5, 45)));
		Assert.Equal(100f, poly.GetSquare(Space.World), 3);
		Near(new Vector3(5, 55), poly.GetCenter(Space.World));
		// (14,57) is right of the side x=10, so the nearest point keeps y=57.
		Near(new Vector3(10, 57), poly.GetClosestPoint(new Vector3(14, 57)));
		Vector3 hit;
		Assert.True(poly.GetIntersection(new Vector3(5, 55), new Vector3(5, 65), out hit, Space.World));
		Near(new Vector3(5, 60), hit);
		Assert.Equal(3, poly.GetLineSegments().Count); // the open outline
		// This segment is in local space and crosses x=0, the side from the last corner back to
		// the first.
		Assert.True(poly.GetIntersection(new Vector3(-1, 5), new Vector3(1, 5), out hit)); // its closing side is still there

		Polygon3 piece;
		// World x=3 is local x=3, so the piece spans x 0..3 for 3*10=30 and 70 is left.
		Assert.True(poly.Slice(out piece, new Vector3(3, 49), new Vector3(3, 61)));
		Assert.Equal(70f, poly.GetSquare(), 2);
		Assert.Equal(30f, piece.GetSquare(), 2);
		Assert.True(piece.Contains(new Vector3(1, 55)));
		Assert.False(poly.Contains(new Vector3(1, 55)));
	}

	// A V-shaped path in and out through the bottom side of a square moved to (0,-100): the bottom side is halved
	// and the cut triangle (2.5,0),(5,5),(7.5,0) comes off; the top side stays whole.
	[Fact]
	public void Polygon2And3_SliceAPathThatEntersAndLeavesByOneSideOfAMovedPolygon()
	{
		Transform parent = new GameObject("moved").transform;
		parent.position = new Vector3(0, -100, 0);
		var poly2 = new Polygon2(Square(10), parent);
		Polygon2 piece2;
		// Locally the path is (2,-1),(5,5),(8,-1). It meets y=0 at 2+1/2=2.5 and 8-1/2=7.5,
		// cutting a triangle of base 5 and height 5, area 12.5, so 100-12.5=87.5 is left.
		Assert.True(poly2.Slice(out piece2, new List<Vector2> { new Vector2(2, -101), new Vector2(5, -95), new Vector2(8, -101) }));
		Assert.Equal(87.5f, poly2.GetSquare(), 2);
		// (5,10) is no corner of the square: no point was added on the top side.
		Assert.DoesNotContain(new Vector2(5, 10), poly2.points);
		Assert.Contains(new Vector2(5, 0), piece2.points);

		var poly3 = new Polygon3(Square3(10), parent);
		Polygon3 piece3;
		Assert.True(poly3.Slice(out piece3, new List<Vector3> { new Vector3(2, -101), new Vector3(5, -95), new Vector3(8, -101) }));
		Assert.DoesNotContain(new Vector3(5, 10), poly3.points);
		Assert.Contains(new Vector3(5, 0), piece3.points);
	}

	[Fact]
	public void MeshData_ReadsAMeshAndWritesBackTrianglesFlipAndBoneWeights()
	{
		Mesh mesh = SquareMesh(1);
		mesh.boneWeights = LeftAndRight(mesh);
		var data = new MeshData();
		data.Init(mesh);

		Assert.Equal(6, data.edges.Count);
		Assert.Equal(2, data.edges.Count(e => e.triangle1 != null)); // the diagonal, seen from both triangles
		Near(new Vector2(0.25f, 0.5f), data.GetUVFromLocal(new Vector3(0.25f, 0.5f)));
		Near(new Vector2(0.75f, 0.2f), data.GetUV(new Vector3(0.75f, 0.2f)));

		data.AddVertex(new Vertex { index = 4, point = new Vector3(2, 0), uv = new Vector2(2, 0) });
		// (1,0),(2,0),(1,1) winds counter-clockwise, so 4 and 2 swap.
		Assert.Equal(new[] { 3, 2, 4 }, data.AddTriangle(3, 4, 2).vertices); // turned clockwise

		// Vertex 0 at (0,0): bone 1 is nearer (its corner (0.9,1.9)) than bone 0 (corner (-2.9,0.4)).
		var bones = new List<DynamicBody> { Box(new Vector2(-3, 0.5f), new Vector2(0.2f, 0.2f)), Box(new Vector2(1, 2), new Vector2(0.2f, 0.2f)) };
		data.ComputeWeight(0, new GameObject("skin").transform, bones);
		// The nearer bone takes the larger share, the other bone's distance over the sum: about
		// 2.927/(2.927+2.102)=0.582.
		float far = new Vector2(-2.9f, 0.4f).magnitude, near = new Vector2(0.9f, 1.9f).magnitude;

		// Mirroring x reverses every triangle's winding, so each triangle's indices come back
		// reversed to stay clockwise. Vertex 4 at (2,0) becomes (-2,0).
		data.Flip();
		data.ProcessMesh(mesh);
		Near(new Vector3(-2, 0), mesh.vertices[4]);
		Assert.Equal(new[] { 4, 2, 3, 0, 3, 2, 2, 1, 0 }, mesh.triangles);
		Assert.Equal(1, mesh.boneWeights[0].boneIndex0);
		Assert.Equal(far / (far + near), mesh.boneWeights[0].weight0, 3);
		Assert.Equal(new[] { 1, 1 }, mesh.boneWeights.Skip(2).Take(2).Select(w => w.boneIndex0));   // the mesh's own weights kept

		data.RemoveVertex(data[4]);
		// Only the triangle using vertex 4 goes.
		Assert.Equal(2, data.trianglesCount);
	}

	[Fact]
	public void DynamicMesh_TriangulatesNewOutlineWithUVsAndKeepsUVsWhenThePivotMoves()
	{
		DynamicSolidMesh m = DynamicSolidMesh.Create("mesh");
		m.animations = new List<UVAnimation>();
		m.Initilize();
		m.pixelsPerUnit = 100;
		m.originalTextureRect = new Rect(0, 0, 200, 200);
		// 200 pixels at 100 per unit is 2 units, so uv = (point+1)/2.
		m.spriteRect = new Rect(0, 0, 200, 200); // a 2x2 sprite around the origin: uv (0,0) at (-1,-1)

		Vector3[] ell = { new Vector3(-1, -1), new Vector3(1, -1), new Vector3(1, 0), new Vector3(0, 0), new Vector3(0, 1), new Vector3(-1, 1) };
		m.SetVerticesAndTriangulate(ell);
		int[] tris = m.mesh.triangles;
		// 12 indices: the L of area 4-1=3 is covered by four triangles.
		Assert.Equal(12, tris.Length);
		float area = 0;
		for (int i = 0; i < tris.Length; i += 3)
		{
			float cross = ColliderEditor.Cross3(ell[tris[i]], ell[tris[i + 1]], ell[tris[i + 2]]);
			Assert.True(cross < 0); // clockwise, Unity's front face
			area -= cross / 2;
		}
		Assert.Equal(3f, area, 3);
		// Vertex 4 is (0,1): uv ((0+1)/2,(1+1)/2).
		Near(new Vector2(0.5f, 1f), m.mesh.uv[4]);

		m.alphaBounds = ell;
		Vector2 before = m.GetUV(new Vector3(0.5f, -0.5f));
		m.SetPivot(new Vector3(0.5f, 0.5f));
		Near(new Vector3(0.5f, 0.5f), m.transform.position);
		// Vertices shift by minus the pivot, so the mesh stays where it was in the world:
		// (-1,-1)-(0.5,0.5).
		Near(new Vector3(-1.5f, -1.5f), m.mesh.vertices[0]);
		Near(before, m.GetUV(new Vector3(0.5f, -0.5f)));

		// A decal: a 100x100 texture from the manager's pool, the brush's pixel put at the point's uv (0.75,0.75) as before.
		var decals = new GameObject("decals").AddComponent<DecalManager>();
		decals.pools = new[] { new DecalManager.MaterialPool { material = new Material(), size = 1, textureSize = 100 } };
		decals.Init();
		var brush = new DecalBrush { map = new Texture2D(3, 3), pixelPoints = { new PixelPoint(1, 1) { color = Color.red } } };
		m.PlaceDecal(new Vector2(0.5f, 0.5f), brush);
		Assert.Equal(Color.red, m.decal.GetPixel(75, 75));
		Assert.Equal(1, DecalManager.decalsPlaced);
		m.ClearDecal();
		Assert.Equal(new Color(0, 0, 0, 0), m.decal.GetPixel(75, 75));
	}

	[Fact]
	public void DynamicSkinnedMesh_BindsItsBonesGivesTheUVOfAPointAndRipsAtTheNearestBone()
	{
		// The boxes cover world x 10..10.5 and 10.5..11, the skin's two halves.
		DynamicBox left = Box(new Vector2(10.25f, 0.5f), new Vector2(0.5f, 1)), right = Box(new Vector2(10.75f, 0.5f), new Vector2(0.5f, 1));
		right.Connect(left, new Vector2(10.5f, 0.5f));
		DynamicSkinnedMesh skin = Skin(left, right);

		// Each bone's bind pose takes the skin's points into that bone's space.
		Assert.Equal(new[] { left.transform, right.transform }, skin.skinnedMesh.bones);
		// Skin-local (0.5,0.5) is world (10.5,0.5), 0.25 left of the right bone's centre 10.75.
		Near(new Vector3(-0.25f, 0), skin.mesh.bindposes[1].MultiplyPoint(new Vector3(0.5f, 0.5f)));
		// World (10.25,0.75) is skin-local (0.25,0.75), halved for the uv.
		Near(new Vector2(0.125f, 0.375f), skin.GetUV(new Vector3(10.25f, 0.75f)));
		// The right bone one to the right stretches the right half: the uv there follows the moved corners.
		skin.mesh.boneWeights = LeftAndRight(skin.mesh);
		right.transform.position += Vector3.right;
		// The right corners now sit at local x=2, so local 1.5 is three quarters across:
		// (0.75,0.5) halved.
		Near(new Vector2(0.375f, 0.25f), skin.GetUV(new Vector3(11.5f, 0.5f)));
		right.transform.position -= Vector3.right;

		// The cut at x=0.5 adds a vertex, with its uv, where it crosses the top, the diagonal and the bottom.
		var data = new MeshData();
		data.Init(skin.mesh);
		Assert.True(skin.SliceMeshTriangles(new Vector2(10.5f, -1), new Vector2(10.5f, 2), data));
		// At x=0.5 the cut meets the top (y=1), the diagonal y=x (y=0.5) and the bottom (y=0).
		Assert.Equal(new[] { 1f, 0.5f, 0f }, data.vertices.Skip(4).Select(v => v.point.y));
		Assert.All(data.vertices.Skip(4), v => { Assert.Equal(0.5f, v.point.x, 3); Near(v.point * 0.5f, v.uv); });

		var torn = new GameObject("torn");
		torn.SetActive(false);
		skin.slices.Add(new SliceInstance { bone = right.gameObject, pieces = { new SliceInstance.Piece { skin = torn.AddComponent<DynamicSkinnedMesh>(), snippet = torn.AddComponent<DynamicSet>() } } });
		// (20,0) lies on neither bone; (10.9,0.5) lies inside the right one.
		Assert.False(skin.Rip(new Vector2(20, 0))); // no bone near
		Assert.True(skin.Rip(new Vector2(10.9f, 0.5f)));
		Assert.True(torn.activeSelf);
		Assert.False(skin.skinnedMesh.enabled);
		Assert.False(right.hinges[0].enabled);
		Assert.Null(right.transform.parent);
		skin.AttachBonesToSkin(); // the rip leaves the bones in the order the mesh's weights name them
		Assert.Same(left.transform, skin.skinnedMesh.bones[0]);
		Assert.Same(right.transform, skin.skinnedMesh.bones[1]);
	}

	[Fact]
	public void DynamicSkinnedMesh_CutsEachTriangleItCrossesIntoPiecesOnEitherSideOfTheLine()
	{
		DynamicSkinnedMesh skin = Skin();
		skin.mesh.boneWeights = LeftAndRight(skin.mesh);
		var data = new MeshData();
		data.Init(skin.mesh);
		skin.DivideTriangles(new Vector2(10.5f, -1), new Vector2(10.5f, 2), data);
		// The corners keep their bones; each new vertex takes the bone of the first corner of the side it cuts.
		Assert.Equal(new[] { 0, 0, 1, 1, 0, 1, 1 }, skin.mesh.boneWeights.Select(w => w.boneIndex0));
		// Each of the two triangles becomes a triangle and a quad of two, so 3+3.
		Assert.Equal(6, data.trianglesCount);
		float area = 0;
		foreach (Triangle t in data.triangles)
		{
			Vector3[] p = t.vertices.Select(i => data[i].point).ToArray();
			float cross = ColliderEditor.Cross3(p[0], p[1], p[2]);
			Assert.True(cross < 0);
			Assert.True(p.All(v => v.x < 0.501f) || p.All(v => v.x > 0.499f));
			area -= cross / 2;
		}
		Assert.Equal(1f, area, 3);

		// A cut that stops inside the upper triangle divides only the lower one, which it crosses.
		DynamicSkinnedMesh half = Skin();
		data = new MeshData();
		data.Init(half.mesh);
		// The cut ends at y=0.75, short of the top at 1. It fully crosses only the lower triangle
		// (1,1),(1,0),(0,0), which becomes 3, plus the untouched upper one: 4.
		half.DivideTriangles(new Vector2(10.5f, -1), new Vector2(10.5f, 0.75f), data);
		Assert.Equal(4, data.trianglesCount);
	}

	[Fact]
	public void DynamicBox_FracturesIntoTwoBoxesAndHandsOverTheAnchorsOnTheCutOffPart()
	{
		// Turned a quarter: local (x,y) is world (10-y, 5+x).
		DynamicBox box = Box(new Vector2(10, 5), new Vector2(4, 1));
		box.transform.rotation = Quaternion.Euler(0, 0, 90);
		DynamicBox other = Box(new Vector2(10, 8), new Vector2(1, 1));
		// World (10,6.8) is local x=1.8, on the part past the cut at x=1.
		other.Connect(box, new Vector2(10, 6.8f));
		HingeJoint2D hinge = other.hinges[0];

		DynamicBody piece;
		Assert.True(box.Fracture(new Vector2(10, 6), out piece)); // across the long side, at local x=1
		var sliver = (DynamicBox)piece;
		Near(box.transform.position, sliver.transform.position);
		Assert.Equal(90f, sliver.transform.eulerAngles.z, 3);
		// The box spans local x -2..2. The cut at 1 leaves -2..1 (width 3, centre -0.5) and 1..2
		// (width 1, centre 1.5), both measured in the one frame both bodies share.
		Near(new Vector2(3, 1), box.boxCollider.size);
		Near(new Vector2(-0.5f, 0), box.boxCollider.offset);
		Near(new Vector2(1, 1), sliver.boxCollider.size);
		Near(new Vector2(1.5f, 0), sliver.boxCollider.offset);
		Assert.Same(sliver.body, hinge.connectedBody);
		Assert.Contains(hinge, sliver.anchoredBodies);
		Assert.Empty(box.anchoredBodies);
	}

	[Fact]
	public void DynamicBox_AwayFromTheOriginFracturesAtItsCentreAndLetsGoOfAPinLeftOnTheCutOffPart()
	{
		DynamicBox box = Box(new Vector2(20, 5), new Vector2(4, 1));
		Assert.True(box.Fracture()); // across the long side, at its centre
		Near(new Vector2(2, 1), box.boxCollider.size);

		DynamicBox pinned = Box(new Vector2(20, 5), new Vector2(4, 1));
		HingeJoint2D pin = pinned.gameObject.AddComponent<HingeJoint2D>(); // pinned to the world at local x=1.5
		pin.anchor = new Vector2(1.5f, 0);
		pinned.hinges.Add(pin);
		DynamicBody piece;
		// World x=21 is local x=1; the pin at 1.5 lies on the part cut off.
		Assert.True(pinned.Fracture(new Vector2(21, 5), out piece));
		Assert.False(pin.enabled);
		Assert.Empty(pinned.hinges);
	}

	[Fact]
	public void DynamicBox_ConnectsAnchorsIsSlicedInHalfByASegmentFlipsAndMovesItsPivot()
	{
		DynamicBox box = Box(new Vector2(2, 0), new Vector2(4, 1));
		DynamicBox arm = Box(new Vector2(3.5f, 3), new Vector2(1, 1));
		arm.Connect(box, new Vector2(3.5f, 0));
		HingeJoint2D hinge = arm.hinges[0];
		// The anchor point (3.5,0) is (0,-3) from the arm and (1.5,0) from the box.
		Near(new Vector2(0, -3), hinge.anchor);
		Near(new Vector2(1.5f, 0), hinge.connectedAnchor);
		Assert.Same(box.body, hinge.connectedBody);
		Assert.Same(box.transform, arm.transform.parent);
		// SendAnchors alone must register the hinge on the body it is connected to.
		box.anchoredBodies.Clear();
		arm.SendAnchors();
		Assert.Equal(new[] { hinge }, box.anchoredBodies);
		arm.transform.position = new Vector3(3.5f, 3.25f);
		arm.JoinHingeAnchors();
		// The arm's anchor now lies at (3.5,0.25), which is box-local (1.5,0.25).
		Near(new Vector2(1.5f, 0.25f), hinge.connectedAnchor);

		Scene scene = Scene.Load(box.gameObject);
		// The scene is unloaded even when an assertion inside fails.
		try
		{
			// The box only spans y -0.5..0.5, so this segment misses it.
			Assert.False(box.Slice(new Vector3(2, 3), new Vector3(2, 6)));
			Assert.True(box.Slice(new Vector3(1, -3), new Vector3(1, 3))); // cut at its centre, across the long side
		}
		finally { scene.Unload(); }
		var half = hinge.connectedBody.GetComponent<DynamicBox>(); // the half with the arm's anchor
		Assert.NotSame(box, half);
		Near(new Vector2(2, 1), box.boxCollider.size);
		Near(new Vector2(-1, 0), box.boxCollider.offset);
		Near(new Vector2(1, 0), half.boxCollider.offset);

		box.Flip(); // mirrored about its own origin
		Near(new Vector2(1, 0), box.boxCollider.offset);
		box.SetPivot(box.GetCenter()); // the collider is measured from there
		Near(Vector2.zero, box.boxCollider.offset);
	}

	[Fact]
	public void DynamicPolygon_GivesItsCentreAnswersWhetherAPathCutsItAndMovesItsPivot()
	{
		var go = new GameObject("plank");
		go.AddComponent<PolygonCollider2D>().points = new[] { new Vector2(0, 0), new Vector2(4, 0), new Vector2(4, 2), new Vector2(0, 2) };
		go.transform.position = new Vector3(10, 0);
		Transform child = new GameObject("child").transform;
		child.SetParent(go.transform);
		child.localPosition = new Vector3(1, 1);
		HingeJoint2D hinge = go.AddComponent<HingeJoint2D>();
		hinge.anchor = new Vector2(3, 1);
		DynamicPolygon poly = go.AddComponent<DynamicPolygon>();
		poly.Init();

		Near(new Vector3(12, 1), poly.GetCenter());
		// World x=12 is local x=2, halving the 4 wide plank.
		Assert.True(poly.Slice(new List<Vector2> { new Vector2(12, -1), new Vector2(12, 3) }));
		// The body keeps the right half; the left one is cut off.
		Assert.Equal(new[] { new Vector2(4, 0), new Vector2(4, 2), new Vector2(2, 2), new Vector2(2, 0) }, poly.polygonCollider.points);
		// This path does not cross the half that is left.
		Assert.False(poly.Slice(new List<Vector2> { new Vector2(2, -1), new Vector2(2, 3) }));

		poly.SetPivot(new Vector3(12, 1)); // outline, children and hinges measured from the old centre
		// Points less the old centre, local (2,1): (4,0) becomes (2,-1).
		Assert.Equal(new[] { new Vector2(2, -1), new Vector2(2, 1), new Vector2(0, 1), new Vector2(0, -1) }, poly.polygonCollider.points);
		// Child (1,1) and hinge anchor (3,1) less (2,1).
		Near(new Vector3(-1, 0), child.localPosition);
		Near(new Vector2(1, 0), hinge.anchor);
	}

	[Fact]
	public void DynamicObject_SavesAndRestoresItsPlaceMovesItsPivotFlipsAndARagdollFindsItsParts()
	{
		Transform parent = new GameObject("parent").transform;
		parent.position = new Vector3(5, 5);
		var go = new GameObject("set");
		go.transform.SetParent(parent);
		go.transform.localPosition = new Vector3(1, 2);
		go.transform.localEulerAngles = new Vector3(0, 0, 30);
		go.AddComponent<BoxCollider2D>().offset = new Vector2(1, 1);
		HingeJoint2D hinge = go.AddComponent<HingeJoint2D>();
		hinge.anchor = new Vector2(2, 0);
		Transform child = new GameObject("child").transform;
		child.SetParent(go.transform, false);
		child.localPosition = new Vector3(1, 0);
		DynamicObject obj = go.AddComponent<DynamicSet>();

		obj.SaveLocalPosition();
		go.transform.localPosition = Vector3.zero;
		go.transform.localEulerAngles = Vector3.zero;
		obj.RestoreLocalPosition();
		Near(new Vector3(1, 2), go.transform.localPosition);
		Assert.Equal(30f, go.transform.localEulerAngles.z, 3);
		obj.SavePosition();
		parent.position = Vector3.zero;
		obj.RestorePosition();
		// SavePosition keeps the world place: parent (5,5) plus local (1,2), kept after the parent
		// moved.
		Near(new Vector3(6, 7), go.transform.position);

		Vector3 childAt = child.position;
		obj.SetPivot(childAt); // the object moves onto its child; child, collider and hinge stay where they were
		Near(childAt, go.transform.position);
		Near(childAt, child.position);
		// The child sits at local (1,0), so offset (1,1) and anchor (2,0) each lose (1,0).
		Near(new Vector2(0, 1), go.GetComponent<BoxCollider2D>().offset);
		Near(new Vector2(1, 0), hinge.anchor);
		Vector3 local = go.transform.localPosition;
		obj.flipped = true;
		Near(new Vector3(-local.x, local.y), go.transform.localPosition);
		// Flipping negates the local x and the turn: 30 becomes -30, read as 330.
		Assert.Equal(330f, go.transform.localEulerAngles.z, 3);

		var ragdoll = new GameObject("ragdoll").AddComponent<DynamicRagdoll>();
		DynamicBox torso = Box(Vector2.zero, Vector2.one), arm = Box(Vector2.one, Vector2.one);
		torso.transform.SetParent(ragdoll.transform);
		arm.transform.SetParent(torso.transform);
		ragdoll.Initilize();
		// The arm is found under the torso, not only direct children, and comes after its parent.
		Assert.Equal(new DynamicBody[] { torso, arm }, ragdoll.bodyParts);
	}

	// A 2x2 square at (5,3) turned a quarter: the cut at world x=5.5 is at local y=-0.5. A snippet, if given, marks its cuts.
	static RigidMesh Rock(DynamicObject snippet = null)
	{
		var go = new GameObject("rock");
		go.AddComponent<Rigidbody2D>();
		// Corners -1..1 round the body's origin.
		go.AddComponent<PolygonCollider2D>().points = Square(2).Select(p => p - Vector2.one).ToArray();
		go.transform.position = new Vector3(5, 3);
		go.transform.rotation = Quaternion.Euler(0, 0, 90);
		RigidMesh rock = go.AddComponent<RigidMesh>();
		// The fields are non-public, so they are set through reflection, before Initilize.
		typeof(RigidMesh).GetField("snippet", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(rock, snippet);
		typeof(RigidMesh).GetField("useSnippet", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(rock, snippet != null);
		rock.animations = new List<UVAnimation>();
		rock.pixelsPerUnit = 100;
		rock.originalTextureRect = rock.spriteRect = new Rect(0, 0, 200, 200);
		rock.alphaBounds = Square3(2).Select(p => p - new Vector3(1, 1)).ToArray();
		rock.Initilize();
		rock.SetVerticesAndTriangulate(rock.alphaBounds);
		return rock;
	}

	[Fact]
	public void RigidMesh_SlicedIntoTwoBodiesEachWithItsOwnPieceOfMeshAndCollider()
	{
		RigidMesh rock = Rock();
		rock.polygon.body.velocity = new Vector2(0, 2);

		Assert.True(rock.Slice(new Vector2(5.5f, 0), new Vector2(5.5f, 6), 1, false));
		var pool = (Pool<RigidMesh>)typeof(RigidMesh).GetField("pool", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(rock);
		RigidMesh piece = pool.objects[0];
		Assert.NotSame(rock, piece);
		Assert.NotSame(rock.polygon.body, piece.polygon.body);
		Near(new Vector2(0, 2), piece.polygon.body.velocity);
		// The same x, y and turn as the rock; only z differs by 0.1.
		Near(new Vector3(5, 3, 0.1f), piece.transform.position);
		Assert.Equal(90f, piece.transform.eulerAngles.z, 3);
		foreach (RigidMesh m in new[] { rock, piece })
		{
			// Each body's mesh and collider are the same piece, on one side of the cut.
			Vector2[] outline = m.polygon.polygonCollider.points;
			// The cut lies at local y=-0.5. The side above is 2*1.5=3 in area and the side below
			// is 2*0.5=1.
			float side = Mathf.Sign(ColliderEditor.GetCentroid(outline).y + 0.5f);
			Assert.Equal(side > 0 ? 3f : 1f, Mathf.Abs(ColliderEditor.PolygonSquare(outline)), 3);
			Assert.Equal(side > 0 ? 3f : 1f, Mathf.Abs(ColliderEditor.PolygonSquare(m.mesh.vertices)), 3);
			Assert.All(m.mesh.vertices, v => Assert.True(side * (v.y + 0.5f) >= -0.001f));
		}
		Assert.NotEqual(Mathf.Sign(ColliderEditor.GetCentroid(rock.polygon.polygonCollider.points).y + 0.5f),
			Mathf.Sign(ColliderEditor.GetCentroid(piece.polygon.polygonCollider.points).y + 0.5f));
	}

	[Fact]
	public void RigidMesh_HandsAChildOnTheFarSideOfTheCutToTheNewPiece()
	{
		RigidMesh rock = Rock(new GameObject("snippet").AddComponent<DynamicSet>());
		DynamicObject bolt = new GameObject("bolt").AddComponent<DynamicSet>();
		bolt.transform.SetParent(rock.transform);
		// World x 5.8 is local y 5-5.8=-0.8, below the cut at -0.5: the smaller side.
		bolt.transform.position = new Vector3(5.8f, 3);
		rock.polygon.children.Add(bolt);

		Assert.True(rock.Slice(new Vector2(5.5f, 0), new Vector2(5.5f, 6), 1));
		RigidMesh piece = bolt.transform.parent.GetComponent<RigidMesh>();
		Assert.NotSame(rock, piece);
		Assert.Contains(bolt, piece.polygon.children);
		Assert.DoesNotContain(bolt, rock.polygon.children);
	}

	[Fact]
	public void Bone_ChangesOneWeightAndSharesTheChangeAmongTheOthers()
	{
		var bw = new BoneWeight { boneIndex0 = 0, boneIndex1 = 1, boneIndex2 = 2, boneIndex3 = 3, weight0 = 0.4f, weight1 = 0.3f, weight2 = 0.2f, weight3 = 0.1f };
		BoneWeight before = bw;
		// Weight1 gains 0.3, so each of the other three loses 0.1.
		Bone.ChangeWeight(1, 0.6f, ref bw);
		Assert.Equal(0.3f, bw.weight0, 4);
		Assert.Equal(0.6f, bw.weight1, 4);
		Assert.Equal(0.1f, bw.weight2, 4);
		Assert.Equal(0f, bw.weight3, 4);
		float[] start = { 0.4f, 0.3f, 0.2f, 0.1f };
		for (int b = 0; b < 4; b++)   // whichever bone is changed, the other three share the change
		{
			BoneWeight w = before;
			Bone.ChangeWeight(b, 0.7f, ref w);
			float[] got = { w.weight0, w.weight1, w.weight2, w.weight3 };
			for (int i = 0; i < 4; i++)
				Assert.Equal(i == b ? 0.7f : start[i] - (0.7f - start[b]) / 3, got[i], 4);
		}

		// Each edited weight in turn is taken and its change shared among the other three.
		BoneWeight normalized = Bone.NormalizedWeight(bw, before);
		Assert.Equal(0.2457f, normalized.weight0, 3);
		Assert.Equal(0.6346f, normalized.weight1, 3);
		Assert.Equal(0.1198f, normalized.weight2, 3);
		Assert.Equal(0f, normalized.weight3, 4);

		Bone bone = Bone.CreateBone("arm");
		Assert.Equal("arm", bone.gameObject.name);
		Assert.Same(bone, bone.gameObject.GetComponent<Bone>());
	}

	[Fact]
	public void QuadGrid_BuildsQuadsByRowsAndColumnsOrBySizeWithTwoTrianglesEach()
	{
		QuadGrid grid = QuadGrid.Generate(2, 3, new Vector3(3, 2), new Vector3(1, 1));
		// 2 by 3 quads have 3*4 corners and 6*6 triangle indices.
		Assert.Equal(12, grid.vertices.Count);
		Assert.Equal(6, grid.quads.Count);
		Assert.Equal(1, grid.vertices[new Vector3(1, 2, 0)]);
		List<int> tris = grid.GetTriangles();
		Assert.Equal(36, tris.Count);
		Assert.Equal(new[] { 0, 1, 4, 4, 3, 0 }, tris.Take(6)); // corners (1,1),(1,2),(2,2),(2,1)

		QuadGrid bySize = QuadGrid.Generate(0.5f, new Vector3(2, 1));
		// 0.5 steps over 2 by 1 make 4 by 2 quads with 5*3 corners.
		Assert.Equal(8, bySize.quads.Count);
		Assert.Equal(15, bySize.vertices.Count);
	}

	[Fact]
	public void Spawner_LaysAGemChainAlongALineThenRoundCirclesFromASequence()
	{
		var spawner = new Spawner(10, 10, 200);
		int count = 0;
		SpawnSequence sequence = Spawner.GetSimmetricSequence(2, 0.1f);
		Assert.Equal(2, sequence.Length);
		spawner.SpawnGroup(Vector2.zero, 0, sequence, ref count);

		// 360/10 gems per degree-unit of radius 10: a tenth of a turn is 36 gems, one degree apart.
		Assert.Equal(3 * 36, count);
		// The chord of one degree on radius 10, about 0.1745.
		float step = 2 * 10 * Mathf.Sin(0.5f * Mathf.Deg2Rad);
		Near(new Vector3(-step / 2, 0), spawner.GetPosition(0));
		for (int i = 1; i < 2 * 36; i++)
			Assert.Equal(step, Vector2.Distance(spawner.GetPosition(i - 1), spawner.GetPosition(i)), 2);
		// The two circles turn opposite ways: an S whose halves mirror each other through the joint.
		Vector2 twiceJoint = spawner.GetPosition(36) + spawner.GetPosition(72);
		for (int i = 37; i < 72; i++)
			Near(twiceJoint, spawner.GetPosition(i) + spawner.GetPosition(i + 36), 2);
		Assert.Equal(step, Vector2.Distance(spawner.GetPosition(71), spawner.GetPosition(107)), 2);   // the joint: both circles end there

		// With lines always wanted, they alternate with circles (never two in a row).
		SpawnSequence random = Spawner.RandomSequence(3, 6, 0.1f, 0.2f, 1f);
		Assert.InRange(random.Length, 3, 5);
		for (int i = 0; i < random.Length; i++)
		{
			Assert.InRange(random[i].size, 0.1f, 0.2f);
			Assert.True(i == 0 || (random[i].type == SpawnVariant.Type.Line) == (random[i - 1].type == SpawnVariant.Type.Circle));
		}
	}

	[Fact]
	public void Spawner_RandomAndSymmetricSequencesLongerThanTenHoldEveryVariant()
	{
		SpawnSequence random = Spawner.RandomSequence(12, 13, 0.1f, 0.2f, 0f);
		Assert.Equal(12, random.Length);
		Assert.InRange(random[11].size, 0.1f, 0.2f);
		// The symmetric sequence keeps the given size at index 10.
		Assert.Equal(0.3f, Spawner.GetSimmetricSequence(11, 0.3f)[10].size);
	}

	[Fact]
	public void SpawnGroup_SavesALayoutAndSpawnsItTurnedFromAPrefabOrAPool()
	{
		Transform root = new GameObject("root").transform;
		Transform a = new GameObject("a").transform, b = new GameObject("b").transform;
		a.SetParent(root);
		b.SetParent(root);
		a.localPosition = new Vector3(1, 0, 0);
		b.localPosition = new Vector3(0, 2, 0);
		var group = new SpawnGroup { root = root, previreRotation = new Vector3(0, 0, 90) };
		group.Save();
		Assert.Equal(2, group.data.Length);

		GameObject prefab = new GameObject("gem");
		prefab.AddComponent<SpriteRenderer>();
		Transform target = new GameObject("target").transform;
		target.position = new Vector3(10, 0, 0);
		group.Spawn(prefab.transform, target);
		Transform first = group.data[0].lastBindedTransform;
		Assert.NotSame(a, first);
		Assert.Null(first.parent);
		// The 90° turn takes a (1,0) to (0,1) and b (0,2) to (-2,0), then adds the target (10,0).
		Near(new Vector3(10, 1, 0), first.position);
		Near(new Vector3(8, 0, 0), group.data[1].lastBindedTransform.position);

		var pool = new Pool<Transform>(prefab, 2);
		root.position = new Vector3(5, 0, 0);
		group.Spawn(pool);
		// The same turned layout placed at the root, now at (5,0).
		Near(new Vector3(5, 1, 0), pool.transforms[0].position);
		Near(new Vector3(3, 0, 0), pool.transforms[1].position);
		Assert.Null(pool.transforms[1].parent);
		var objects = new ObjectGroup
		{
			instances = new List<ObjectGroup.Instance>
			{
				new ObjectGroup.Instance { prefab = prefab, spawned = new List<ObjectGroup.Instance.SpawnedObject>
					{ new ObjectGroup.Instance.SpawnedObject { position = new Vector3(1, 0, 0), euler = new Vector3(0, 0, 45) } } }
			}
		};
		pool.ResetRenderers();
		objects.Spawn(new Vector3(5, 5, 0), new Vector3(0, 0, 10), pool);
		// The offset (1,0) is added to (5,5) unturned, while the turns add: 45+10=55.
		Near(new Vector3(6, 5, 0), pool.transforms[0].position);
		Assert.Equal(55f, pool.transforms[0].eulerAngles.z, 3);
		Assert.True(pool.transforms[0].GetComponent<Renderer>().enabled);
	}

	[Fact]
	public void Slicing_ThatMissesOrLeavesTooSmallAPieceIsRefused()
	{
		var poly2 = new Polygon2(Square(10), new GameObject("p2").transform);
		Polygon2 piece2;
		Assert.False(poly2.Slice(out piece2, new List<Vector2> { new Vector2(-5, -5), new Vector2(-5, 15) }));
		Assert.Null(piece2);
		// Cuts off the corner triangle (4,0),(10,0),(10,4) of area 12: less than the 20 asked for.
		Assert.False(poly2.Slice(out piece2, new List<Vector2> { new Vector2(2.5f, -1), new Vector2(11.5f, 5) }, Space.Self, 20f));
		Assert.Equal(100f, poly2.GetSquare(), 3);

		var poly3 = new Polygon3(Square3(10), new GameObject("p3").transform);
		Polygon3 piece3;
		Assert.False(poly3.Slice(out piece3, new Vector3(5, 5), new Vector3(5, 15))); // starts inside

		DynamicBox box = Box(Vector2.zero, new Vector2(4, 1));
		DynamicBody sliver;
		Assert.False(box.Fracture(new Vector2(5, 0), out sliver)); // not on the box
		// The box spans x -2..2, and a cut at 1.995 would leave 0.005.
		Assert.False(box.Fracture(new Vector2(1.995f, 0), out sliver)); // the sliver would be thinner than 0.01
		Near(new Vector2(4, 1), box.boxCollider.size);
	}
}

// Job 30: the scene components as the game joins them (CameraMovement, Parallax, Cluster, PlanetManager, AnalogMeter,
// Ball, Game.StartTimer with Timer), each on small objects built here or in the host's scene.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// xUnit builds a new instance for each test and calls Dispose after it, so every test starts from
/// its own GameSession and leaves nothing behind for the next.
/// </summary>
public class ComponentTests : IDisposable
{
	readonly GameSession session = new GameSession(startWait: 0);   // a fresh data folder; the tests load their own scenes

	public void Dispose() { session.Dispose(); }

	/// <summary>
	/// Compares by the length of the difference vector rather than per axis, so the tolerance
	/// bounds the whole error.
	/// </summary>
	static void Near(Vector3 expected, Vector3 actual, float tolerance = 0.05f)
	{
		Assert.True((expected - actual).magnitude <= tolerance, "expected " + expected + ", got " + actual);
	}

	/// <summary>
	/// Compares where the two rotations send two axes instead of comparing quaternion components,
	/// so q and -q, or two Euler triples for the same turn, still match. Forward alone would miss a
	/// roll about forward, and the up axis catches that.
	/// </summary>
	static void SameRotation(Quaternion expected, Quaternion actual)
	{
		Near(expected * Vector3.forward, actual * Vector3.forward, 0.001f);
		Near(expected * Vector3.up, actual * Vector3.up, 0.001f);
	}

	/// <summary>
	/// The camera is orthographic, so size is half the view's height in world units. The MainCamera
	/// tag marks it as the main camera for components that look one up.
	/// </summary>
	static Camera MainCamera(float size)
	{
		var go = new GameObject("Camera");
		go.tag = "MainCamera";
		Camera cam = go.AddComponent<Camera>();
		cam.orthographic = true;
		cam.orthographicSize = size;
		return cam;
	}

	/// <summary>
	/// Zero gravity scale means only the forces a test applies move the body.
	/// </summary>
	static Rigidbody2D Body(string name, Vector3 at)
	{
		var go = new GameObject(name);
		go.transform.position = at;
		Rigidbody2D body = go.AddComponent<Rigidbody2D>();
		body.gravityScale = 0;
		return body;
	}

	[Fact]
	public void CameraMovement_FollowsWithOffsetZoomsFocusesMovesAndMakesBounds()
	{
		Camera cam = MainCamera(5);
		GameObject camGo = cam.gameObject;
		// The camera gets a body of its own, kinematic so physics forces do not push it.
		camGo.AddComponent<Rigidbody2D>().isKinematic = true;
		CameraMovement move = camGo.AddComponent<CameraMovement>();
		Rigidbody2D target = Body("Target", new Vector3(10, 20, 0));
		target.isKinematic = true;
		Scene scene = Scene.Load(camGo, target.gameObject);
		// The offset is scaled by the camera size: 0.4 * 5 = 2 above the target at (10, 20),
		// giving the (10, 22) checked below.
		move.offset = new Vector2(0, 0.4f);
		move.Init();
		move.active = true;
		move.followTarget = true;
		move.followDamp = 0.05f;
		move.SetTarget(target, CameraMovement.CameraFollowAxis.XY);
		// Two seconds of simulated frames let the damped follow settle on the target.
		scene.Run(2);
		// The cast to Vector2 drops z, so only x and y are compared.
		Near(new Vector3(10, 22, 0), (Vector2)camGo.transform.position);   // target + size * offset

		// Visible: within half the view (5 * 720/1280 = 2.81 wide, 5 high) around the camera, widened by the scale.
		Vector2 at = camGo.transform.position;
		// With the camera at (10, 22), 2.7 < 2.81 and 4.9 < 5 fall inside the view, while 2.9 in x
		// does not.
		Assert.True(move.IsInside(at + new Vector2(2.7f, 4.9f)));
		Assert.False(move.IsInside(at + new Vector2(2.9f, 0)));
		// Unlike IsInside, these points are passed without the camera's position added. A 0.2
		// margin puts the limit between 2.9 and 3.1.
		Assert.True(move.IsVisible(new Vector2(2.9f, 0), Vector2.zero, 0.2f));
		Assert.False(move.IsVisible(new Vector2(3.1f, 0), Vector2.zero, 0.2f));

		// SetSize eases the size toward the new one, and the visible area shrinks with it.
		move.SetSize(3);
		// After four seconds the size has eased from 5 to somewhere in [3, 4]. Half the width is
		// then at most 4 * 0.5625 = 2.25, so 2.7 is out of view even with no margin.
		scene.Run(4);
		Assert.InRange(cam.orthographicSize, 3f, 4f);
		Assert.False(move.IsVisible(new Vector2(2.7f, 0), Vector2.zero, 0));

		move.SetTarget(null, CameraMovement.CameraFollowAxis.XY);
		Transform spot = new GameObject("Spot").transform;
		spot.position = new Vector3(-4, 6, 0);
		float zoomedTo = 0;
		move.active = false;   // (while active, FixedUpdate eases the size back toward SetSize's and Zoom never ends)
		// The callback records the size at the moment Zoom reports it is done. The assert checks
		// that it reached 2 to two decimals.
		move.Zoom(2, 0.02f, () => zoomedTo = cam.orthographicSize);
		scene.Run(0.5f);
		Assert.Equal(2f, zoomedTo, 2);
		// The camera ends one unit left of the spot at (-4, 6), at (-5, 6). FocusOnTarget also
		// sets active and focusedAndZoomed even though the component was switched off above.
		move.FocusOnTarget(spot, 0, 0.02f, 1, 0);
		scene.Run(0.5f);
		Near(new Vector3(-5, 6, 0), (Vector2)camGo.transform.position, 0.1f);
		Assert.True(move.focusedAndZoomed);
		Assert.True(move.active);

		move.MoveToPosition(new Vector2(3, -3), 0.05f);
		scene.Run(1);
		Near(new Vector3(3, -3, 0), (Vector2)camGo.transform.position, 0.1f);

		// The size here is whatever the earlier zoom and focus left. For a size of 2, y = 2.4 and
		// x = 2.4 * 0.5625 = 1.35. The outline runs top-right, top-left, bottom-left, bottom-right
		// and repeats the first point to close the loop.
		move.CreateBounds(1.2f);
		Transform bounds = camGo.transform.Find("bounds");
		float y = cam.orthographicSize * 1.2f, x = y * cam.aspect;
		Vector2[] points = bounds.GetComponent<EdgeCollider2D>().points;
		Assert.Equal(5, points.Length);
		Near(new Vector2(x, y), points[0], 0.001f);
		Near(new Vector2(-x, y), points[1], 0.001f);
		Near(new Vector2(-x, -y), points[2], 0.001f);
		Near(new Vector2(x, -y), points[3], 0.001f);
		Assert.Equal(points[0], points[4]);
		Assert.True(bounds.GetComponent<Rigidbody2D>().isKinematic);
		move.DestroyBounds();
		// The Frame is needed before Find gives null, so the bounds object only goes away once a
		// frame has passed.
		scene.Frame();
		Assert.Null(camGo.transform.Find("bounds"));
	}

	/// <summary>
	/// The camera starts at z = -10 and must keep that z while focusing moves only x and y.
	/// </summary>
	[Fact]
	public void CameraMovement_FocusKeepsTheCamerasDepth()
	{
		Camera cam = MainCamera(5);
		cam.transform.position = new Vector3(0, 0, -10);
		CameraMovement move = cam.gameObject.AddComponent<CameraMovement>();
		Scene scene = Scene.Load(cam.gameObject);
		move.Init();
		Transform spot = new GameObject("Spot").transform;
		spot.position = new Vector3(-4, 6, 0);
		move.FocusOnTarget(spot, 0, 0.02f, 1, 0);
		scene.Run(0.5f);
		Near(new Vector3(-5, 6, -10), cam.transform.position, 0.1f);
	}

	/// <summary>
	/// The camera view is 720/1280 wide by 10 high. Each Camera layer is tiled with four square
	/// planes as large as the view's height (10), at (-5, 5) through (5, -5).
	/// </summary>
	[Fact]
	public void Parallax_LayersTileTheViewDriftAgainstTheCameraFollowZoomAndScroll()
	{
		Camera cam = MainCamera(5);
		var quad = new GameObject("Quad");
		quad.AddComponent<MeshRenderer>().sharedMaterial = new Material("background");
		Parallax parallax = cam.gameObject.AddComponent<Parallax>();
		parallax.layerSetters = new[]
		{
			new Parallax.LayerSetter { name = "Stars", type = Parallax.ParallaxType.Camera, quadPrefab = quad, speed = 1, depth = 10, maxSaturation = 1 },
			new Parallax.LayerSetter { name = "Dust", type = Parallax.ParallaxType.Linear, quadPrefab = quad, speed = 1, depth = 20, maxSaturation = 1, direction = new Vector2(0, -1) },
		};
		Scene scene = Scene.Load(cam.gameObject, quad);
		scene.Frame();
		Transform stars = cam.transform.Find("Stars"), dust = cam.transform.Find("Dust");
		Assert.Equal(4, stars.childCount);
		Near(new Vector3(10, 10, 0), stars.GetChild(0).localScale);   // portrait: planes as wide as the view's height
		Near(new Vector3(-5, 5, 0), stars.GetChild(0).localPosition);
		Near(new Vector3(5, -5, 0), stars.GetChild(3).localPosition);

		// Moving the camera 2 to the right shifts the Stars layer left by less than 2, so it
		// drifts against the camera. Its z stays at its depth of 10.
		cam.transform.localPosition += new Vector3(2, 0, 0);
		scene.Frame();
		Assert.InRange(stars.localPosition.x, -2f, -0.01f);
		Assert.Equal(10f, stars.localPosition.z);

		// The planes follow the zoom: at size 4 the view is 8 high, so each plane becomes 8 by 8.
		cam.orthographicSize = 4;
		scene.Frame();
		Near(new Vector3(8, 8, 0), stars.GetChild(0).localScale);

		// The linear layer scrolls down by itself and wraps to the top of the view.
		float previous = dust.localPosition.y;
		bool wrapped = false;
		// 180 frames are three seconds at 1/60 s each. With size 4, the layer must stay within
		// half the view's height (±4), and any rise in y while moving downward shows it wrapped.
		for (int i = 0; i < 180; i++)
		{
			scene.Frame();
			float now = dust.localPosition.y;
			Assert.InRange(now, -4.001f, 4.001f);
			wrapped |= now > previous;
			previous = now;
		}
		Assert.True(wrapped);
	}

	/// <summary>
	/// The target starts 50 units from the camera, yet the layer sits at its depth with no offset.
	/// It moves only when the target itself moves.
	/// </summary>
	[Fact]
	public void Parallax_ATargetLayerStaysUntilItsTargetMoves()
	{
		Camera cam = MainCamera(5);
		var quad = new GameObject("Quad");
		quad.AddComponent<MeshRenderer>().sharedMaterial = new Material("background");
		Transform target = new GameObject("Target").transform;
		target.position = new Vector3(30, 40, 0);
		cam.gameObject.AddComponent<Parallax>().layerSetters = new[]
		{
			new Parallax.LayerSetter { name = "Planets", type = Parallax.ParallaxType.Target, quadPrefab = quad, speed = 1, depth = 10, maxSaturation = 1, target = target },
		};
		Scene scene = Scene.Load(cam.gameObject, quad, target.gameObject);
		scene.Run(0.2f);
		Transform planets = cam.transform.Find("Planets");
		Near(new Vector3(0, 0, 10), planets.localPosition, 0.001f);

		// A one-unit step of the target to the right moves the layer left, by between 0.01 and 1.
		target.position += new Vector3(1, 0, 0);
		scene.Frame();
		Assert.InRange(planets.localPosition.x, -1f, -0.01f);
	}

	/// <summary>
	/// Builds UI &gt; Canvas &gt; Testmenu with children named by the fields they should bind to.
	/// steering3Slider and steering4Slider are expected on the children named steeri3_slider and
	/// ste4ri3_slider.
	/// </summary>
	[Fact]
	public void Testmenu_BindsItsButtonsTogglesAndSlidersUnderTheCanvas()
	{
		var ui = new GameObject("UI");
		ui.AddComponent<UIManager>();
		var canvas = new GameObject("Canvas");
		canvas.transform.SetParent(ui.transform);
		var go = new GameObject("Testmenu");
		go.transform.SetParent(canvas.transform);
		foreach (string name in new[] { "restart_button", "resume_button" })
			new GameObject(name, typeof(Button)).transform.SetParent(go.transform);
		new GameObject("showFPS_toggle", typeof(Toggle)).transform.SetParent(go.transform);
		foreach (string name in new[] { "asteroidSpawnSpace", "asteroidCount", "asteroidDensity", "jetpackMaxSpeed", "steeringSpeed", "lifeCount", "steering", "steering2", "steeri3", "ste4ri3" })
			new GameObject(name + "_slider", typeof(Slider)).transform.SetParent(go.transform);
		Testmenu menu = go.AddComponent<Testmenu>();
		// Only the root is passed to Load, and the asserts rely on the Testmenu below it being set
		// up by that load.
		Scene.Load(ui);

		Assert.Equal("steering2_slider", menu.steering2Slider.name);
		Assert.Equal("steeri3_slider", menu.steering3Slider.name);
		Assert.Equal("ste4ri3_slider", menu.steering4Slider.name);
	}

	/// <summary>
	/// Five nodes on a circle of diameter 4 sit at radius 2. Joining every pair once gives 5 * 4 /
	/// 2 = 10 springs.
	/// </summary>
	[Fact]
	public void Cluster_BuildsNodesOnACircleJoinedPairwiseBySprings()
	{
		var nodeGo = new GameObject("Node");
		nodeGo.AddComponent<CircleCollider2D>();
		Rigidbody2D node = nodeGo.AddComponent<Rigidbody2D>();
		node.gravityScale = 0;
		var go = new GameObject("Cluster");
		Cluster cluster = go.AddComponent<Cluster>();
		cluster.node = node;
		cluster.size = 5;
		cluster.diameter = 4;
		cluster.frequency = 2;
		cluster.damping = 0.3f;
		Scene scene = Scene.Load(nodeGo, go);
		cluster.BuildCluster();
		// If the second build added nodes instead of replacing them, the frame below would leave
		// 10 children rather than 5.
		cluster.BuildCluster();   // a rebuild replaces the nodes
		scene.Frame();

		Assert.Equal(5, go.transform.childCount);
		foreach (Transform child in go.transform)
			Assert.Equal(2f, child.localPosition.magnitude, 3);
		SpringJoint2D[] springs = go.GetComponentsInChildren<SpringJoint2D>();
		Assert.Equal(10, springs.Length);
		// Collecting each spring as "low-high" sibling indices and counting 10 distinct keys
		// proves no pair is joined twice. The NotSame check above rules out a node joined to
		// itself.
		var pairs = new HashSet<string>();
		foreach (SpringJoint2D spring in springs)
		{
			Assert.Same(go.transform, spring.connectedBody.transform.parent);
			Assert.NotSame(spring.gameObject, spring.connectedBody.gameObject);
			Assert.True(spring.autoConfigureDistance);
			Assert.Equal(2f, spring.frequency);
			Assert.Equal(0.3f, spring.dampingRatio);
			int a = spring.transform.GetSiblingIndex(), b = spring.connectedBody.transform.GetSiblingIndex();
			pairs.Add(Mathf.Min(a, b) + "-" + Mathf.Max(a, b));
		}
		Assert.Equal(10, pairs.Count);
	}

	[Fact]
	public void PlanetManager_PullsAsteroidsTowardPlanets_GravityOverDistanceSquared()
	{
		var planetGo = new GameObject("Planet");
		CircleCollider2D planet = planetGo.AddComponent<CircleCollider2D>();
		Rigidbody2D near = Body("Near", new Vector3(2, 0, 0)), far = Body("Far", new Vector3(0, 4, 0));
		var go = new GameObject("Planets");
		PlanetManager manager = go.AddComponent<PlanetManager>();
		// SceneBuilder.Set fills the manager's fields by name before the scene loads.
		SceneBuilder.Set(manager, "planets", new[] { planet });
		SceneBuilder.Set(manager, "asteroids", new[] { near, far });
		SceneBuilder.Set(manager, "gravity", 2f);
		Scene scene = Scene.Load(planetGo, near.gameObject, far.gameObject, go);
		scene.Run(0.2f);

		// Force toward the planet: 2 / 2² m = 0.5 for the near one, 2 / 4² m = 0.125 for the far one, over 0.2 s.
		Assert.InRange(near.velocity.x, -0.115f, -0.085f);
		Assert.Equal(0f, near.velocity.y, 3);
		Assert.Equal(0f, far.velocity.x, 3);
		Assert.Equal(4.0, near.velocity.x / far.velocity.y, 1);
	}

	[Fact]
	public void AnalogMeter_TurnsTheFirstDigitByTheNumberAndTheNextOneNearTen()
	{
		var circle = new GameObject("Circle");
		var go = new GameObject("Meter");
		AnalogMeter meter = go.AddComponent<AnalogMeter>();
		meter.mainCirclePrefab = circle;
		meter.digitsCount = 3;
		meter.distanceBetweenCircles = 2;
		meter.currentNumber = 2.5f;
		Scene scene = Scene.Load(circle, go);
		scene.Frame();

		Assert.Equal(3, go.transform.childCount);
		for (int i = 0; i < 3; i++)
			Near(new Vector3(-2 * i, 0, 0), go.transform.GetChild(i).localPosition, 0.001f);
		Transform first = go.transform.GetChild(0), second = go.transform.GetChild(1);
		SameRotation(Quaternion.Euler(90, 0, 90), first.localRotation);   // 360° * 2.5 / 10
		SameRotation(Quaternion.identity, second.localRotation);

		// 9.5 turns the first digit 360 * 0.95 = 342°, and the second digit now turns 360 * 0.095
		// = 34.2°. The meter is a root at the identity, so the second digit's world rotation
		// equals its local one.
		meter.currentNumber = 9.5f;
		scene.Frame();
		SameRotation(Quaternion.Euler(342, 0, 90), first.localRotation);
		SameRotation(Quaternion.Euler(34.2f, 0, 0), second.rotation);     // 360° * 9.5 / 100 once past 9
	}

	[Fact]
	public void Ball_SetsItsJointForceAndSparksByTheImpactSpeed()
	{
		Rigidbody2D ball = Body("Ball", Vector3.zero);
		ball.gameObject.AddComponent<CircleCollider2D>().radius = 0.5f;
		RelativeJoint2D joint = ball.gameObject.AddComponent<RelativeJoint2D>();
		ParticleSystem sparks = ball.gameObject.AddComponent<ParticleSystem>();
		ball.gameObject.AddComponent<Ball>();
		// The gap between the two surfaces is 3 - 0.5 - 0.5 = 2, which at 6.5 units/s closes after
		// about 0.31 s. That is well after the first frame's 1/60 s but inside the one-second run.
		Rigidbody2D rock = Body("Rock", new Vector3(-3, 0, 0));
		rock.gameObject.AddComponent<CircleCollider2D>().radius = 0.5f;
		rock.velocity = new Vector2(6.5f, 0);
		Scene scene = Scene.Load(ball.gameObject, rock.gameObject);
		scene.Frame();
		// The joint's force is already set before any contact, within [2, 15].
		Assert.InRange(joint.maxForce, 2f, 15f);
		Assert.Equal(0, sparks.particleCount);

		scene.Run(1);
		Assert.Equal(6, sparks.particleCount);   // (int) 6.5
	}

	[Fact]
	public void GameStartTimer_TicksEachTimerDownOncePerSecond()
	{
		// A second session, with its default start wait, is opened for this test on top of the
		// field's session.
		using (var s = new GameSession())
		{
			var shortTicks = new List<int>();
			var longTicks = new List<int>();
			var longTimes = new List<float>();
			// Tick times are measured in unscaledTime from this start, so the gaps are seconds of
			// simulated real time.
			float start = Time.unscaledTime;
			Game.StartTimer(shortTicks.Add, 1);
			Game.StartTimer(v => { longTicks.Add(v); longTimes.Add(Time.unscaledTime - start); }, 3);
			// Four seconds cover all three one-second ticks of the longer timer.
			s.Run("wait 4");
			Assert.Equal(new[] { 0 }, shortTicks);
			Assert.Equal(new[] { 2, 1, 0 }, longTicks);
			Assert.InRange(longTimes[0], 0f, 1.1f);
			Assert.InRange(longTimes[1] - longTimes[0], 0.9f, 1.1f);   // the short timer ending must not hold it up
			Assert.InRange(longTimes[2] - longTimes[1], 0.9f, 1.1f);
		}
	}
}

// The stand-in for the game's scene file: builds the objects that src looks up by name (or by type) and the values
// set on them in the editor. Art and sound are blank placeholders. Prefabs sit under an inactive root that is not part
// of the loaded scene, so they neither update nor show up in FindObjectOfType.
using System;
using System.Collections.Generic;
using System.Reflection;
using DUI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Builds every scene object in one pass. The small helpers below create GameObjects and assign the
/// values an editor would have set, and each Build method makes one root or one manager subtree
/// with them.
/// </summary>
public static class SceneBuilder
{
	/// <summary>
	/// The inactive parent of every prefab (parallax quads, obstacles, orbs, boosters, shop items).
	/// Build assigns it before any builder runs, so the prefab helpers must only be called from
	/// inside Build, and each Build call replaces it with a new root.
	/// </summary>
	static Transform prefabs;
	/// <summary>
	/// Resolved once, when the class is first used. It is shared by the self-collision rule in
	/// Build, the shield booster, every player bone and every jetpack.
	/// </summary>
	static readonly int PlayerLayer = LayerMask.NameToLayer("Player");

	// The root objects to pass to Scene.Load.
	public static GameObject[] Build(string localizationJson)
	{
		// The project's physics setting: the player's parts don't collide with each other.
		Physics2D.IgnoreLayerCollision(PlayerLayer, PlayerLayer, true);
		// Created before the Build* calls because the prefab helpers parent to it.
		prefabs = new GameObject("Prefabs").transform;
		prefabs.gameObject.SetActive(false);

		GameObject camera = BuildCamera();
		GameObject game = BuildGame(localizationJson);
		GameObject player = BuildPlayer();
		GameObject ui = BuildUI();
		GameObject playCanvas = BuildPlayCanvas();
		GameObject screenshot = BuildScreenshotTaker();
		// The prefab root is not in this array, which keeps it out of the loaded scene.
		// Host.FindPath and Host.Screen look up "UI" and "PlayCanvas" among these roots by name.
		return new[] { camera, game, player, ui, playCanvas, screenshot };
	}

	// ---- helpers ----

	// Sets a field or property by name, private ones too (serialized fields the editor would set).
	public static void Set(object obj, string name, object value)
	{
		// DeclaredOnly, together with the walk up BaseType, searches each class level on its own,
		// so private members declared on base classes are found too.
		const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		for (Type t = obj.GetType(); t != null; t = t.BaseType)
		{
			FieldInfo f = t.GetField(name, all);
			// A field is tried before a property at each level, and a derived class's member is
			// found before a base class's member with the same name.
			if (f != null) { f.SetValue(obj, value); return; }
			PropertyInfo p = t.GetProperty(name, all);
			// A property with no setter at all (GetSetMethod(true) also counts private setters) is
			// skipped, and the search goes on to the base class.
			if (p != null && p.GetSetMethod(true) != null) { p.SetValue(obj, value, null); return; }
		}
		// Reached only after every level up to object has been searched, so a misspelled member
		// name fails the build instead of leaving a default value.
		throw new MissingMemberException(obj.GetType().Name, name);
	}

	static object Get(object obj, string name)
	{
		// Reads a field by name from the runtime type. Without DeclaredOnly or a base walk, it
		// sees the type's own fields and public inherited ones.
		return obj.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(obj);
	}

	static GameObject Obj(string name, Transform parent, params Type[] components)
	{
		// A plain Transform. A null parent makes a root object.
		var go = new GameObject(name);
		if (parent != null)
			go.transform.SetParent(parent, false);
		foreach (Type t in components)
			go.AddComponent(t);
		return go;
	}

	static GameObject UI(string name, Transform parent, params Type[] components)
	{
		// The RectTransform is passed to the constructor so the cast on the next line holds.
		var go = new GameObject(name, typeof(RectTransform));
		if (parent != null)
			go.transform.SetParent(parent, false);
		((RectTransform)go.transform).sizeDelta = new Vector2(600, 80);
		foreach (Type t in components)
			go.AddComponent(t);
		return go;
	}

	static T UI<T>(string name, Transform parent, params Type[] more) where T : Component
	{
		// The extra components are added first (for example Image before Button), then T, which is
		// what is returned.
		return UI(name, parent, more).AddComponent<T>();
	}

	static Text Label(Transform parent, string name, string text)
	{
		// Named "label" by Btn, Dui and the settings toggles. Host.AddTexts prints such a text
		// under its parent's name.
		Text t = UI<Text>(name, parent);
		t.text = text;
		return t;
	}

	static Image Img(Transform parent, string name)
	{
		Image i = UI<Image>(name, parent);
		// The sprite takes the object's name, so "reminder_image" gets a sprite named
		// "reminder_image".
		i.sprite = Spr(name);
		return i;
	}

	// A button with an image and a label child.
	static Button Btn(Transform parent, string name, string label)
	{
		// The Image is added before the Button. A null label leaves the button without a text
		// child, as product_button does.
		Button b = UI<Button>(name, parent, typeof(Image));
		if (label != null)
			Label(b.transform, "label", label);
		return b;
	}

	static T Dui<T>(Transform parent, string name, string label = null) where T : Component
	{
		// Same shape as Btn, but for any component type: an Image, then T, then an optional
		// "label".
		T c = UI<T>(name, parent, typeof(Image));
		if (label != null)
			Label(c.transform, "label", label);
		return c;
	}

	/// <summary>
	/// Chooses the two panel flags in Panel: Screen sets showBackButton, Chained sets isChained,
	/// and Overlay sets neither.
	/// </summary>
	public enum Kind { Overlay, Screen, Chained }

	// A panel: a screen with the back button, a chained screen (no back button), or an overlay.
	static T Panel<T>(Transform parent, string name, Kind kind = Kind.Overlay) where T : DUIPanel
	{
		// Panels are sized 720x1280, the same as both canvases, overriding UI's 600x80. GemCount
		// and skill_bar shrink it again afterwards.
		T p = UI<T>(name, parent, typeof(Image));
		((RectTransform)p.transform).sizeDelta = new Vector2(720, 1280);
		p.showBackButton = kind == Kind.Screen;
		p.isChained = kind == Kind.Chained;
		return p;
	}

	/// <summary>
	/// The cast throws InvalidCastException on a plain Transform, so it only fits objects made
	/// through UI.
	/// </summary>
	static RectTransform Rect(Component c) { return (RectTransform)c.transform; }

	public static Sprite Spr(string name)
	{
		// An empty sprite whose name is the only thing that tells it apart from the others.
		var s = new Sprite();
		s.name = name;
		return s;
	}

	static AudioClip Clip(string name, float seconds = 0.5f)
	{
		// 44100 samples per second, one channel, not streamed. The default 0.5 s gives (int)22050
		// = 22050 samples, and 120 s gives 5292000.
		return AudioClip.Create(name, (int)(44100 * seconds), 1, 44100, false);
	}

	static AudioClip[] Clips(string name, int n)
	{
		var clips = new AudioClip[n];
		// Names are suffixed with the index: Clips("grunt", 3) makes grunt0, grunt1 and grunt2.
		for (int i = 0; i < n; i++)
			clips[i] = Clip(name + i);
		return clips;
	}

	static Rigidbody2D Body(GameObject go, float mass, bool kinematic = false)
	{
		Rigidbody2D body = go.AddComponent<Rigidbody2D>();
		body.mass = mass;
		// Zero gravity scale, so bodies only move by forces and joints.
		body.gravityScale = 0f;
		body.isKinematic = kinematic;
		return body;
	}

	// ---- camera: CameraMovement, a kinematic body, three audio sources (music, effects, gems), background and parallax ----

	static GameObject BuildCamera()
	{
		GameObject go = Obj("Main Camera", null);
		go.tag = "MainCamera";
		// z = -10 puts the camera in front of the sprites at z = 0.
		go.transform.position = new Vector3(0, 0, -10);
		Camera cam = go.AddComponent<Camera>();
		cam.orthographic = true;
		// An orthographic size of 15 means the view spans 15 world units above and below its
		// centre.
		cam.orthographicSize = 15f;
		// The camera's body is kinematic.
		Body(go, 1f, true);
		CameraMovement move = go.AddComponent<CameraMovement>();
		// Private serialized fields of CameraMovement, set through reflection. _offset and
		// targetOffset start equal.
		Set(move, "_active", false);
		Set(move, "_followDamp", 0.05f);
		Set(move, "_offset", new Vector2(0f, 0.35f));
		Set(move, "targetOffset", new Vector2(0f, 0.35f));
		move.followAxis = CameraMovement.CameraFollowAxis.XY;
		for (int i = 0; i < 3; i++)
			go.AddComponent<AudioSource>();

		// "0": the nebula background (the settings' background toggle turns it off).
		GameObject bg = Obj("0", go.transform, typeof(MeshFilter));
		// 50 units behind the camera along its forward axis.
		bg.transform.localPosition = new Vector3(0, 0, 50);
		// The settings' background toggle works on this object, named "0".
		bg.AddComponent<MeshRenderer>().sharedMaterial = new Material("Nebula");

		Parallax parallax = go.AddComponent<Parallax>();
		parallax.damp = 0.05f;
		parallax.layerSetters = new[] {
			Layer("stars", Parallax.ParallaxType.Camera, 40, 2f),
			Layer("dust", Parallax.ParallaxType.Linear, 30, 4f),
			Layer("planets", Parallax.ParallaxType.Gyro, 45, 8f)
		};
		// Only the linear "dust" layer gets a direction: a slow drift of -0.02 on y.
		parallax.layerSetters[1].direction = new Vector2(0, -0.02f);
		return go;
	}

	static Parallax.LayerSetter Layer(string name, Parallax.ParallaxType type, float depth, float speed)
	{
		// Each quad prefab sits under the inactive prefab root with its own material named after
		// the layer.
		GameObject quad = Obj(name + "_quad", prefabs, typeof(MeshFilter));
		quad.AddComponent<MeshRenderer>().sharedMaterial = new Material(name);
		// Every layer shares the same base colour and saturation range. Only type, depth and speed
		// differ.
		return new Parallax.LayerSetter {
			name = name, type = type, depth = depth, speed = speed, quadPrefab = quad, smooth = true,
			baseColor = new Color(0.5f, 0.5f, 1f, 1f), minSaturation = 0.3f, maxSaturation = 0.9f, colorSpeed = 1f
		};
	}

	// ---- the Game object and its managers ----

	static GameObject BuildGame(string localizationJson)
	{
		// Game and InterfaceData share the object. Local is added next so its jsonData can be set.
		GameObject go = Obj("Game", null, typeof(Game), typeof(InterfaceData));
		Local local = go.AddComponent<Local>();
		// The text from Host.LoadLocalization. When no file is found, that is a JSON object with
		// an empty "list".
		local.jsonData = new TextAsset(localizationJson);
		Transform t = go.transform;

		// Every manager becomes a child of Game, so they are all loaded with the Game root.
		BuildEnviroment(t);
		BuildOrbs(t);
		BuildParticles(t);
		BuildShop(t);
		BuildSound(t);
		Obj("GemManager", t, typeof(GemManager));
		Obj("QuestManager", t, typeof(QuestManager));
		Obj("Purchaser", t, typeof(Purchaser));

		DecalManager decals = Obj("DecalManager", t).AddComponent<DecalManager>();
		// A single decal pool, set through the private "pools" field.
		Set(decals, "pools", new[] { new DecalManager.MaterialPool { material = new Material("Decal"), size = 4, textureSize = 64 } });

		SkillManager skills = Obj("SkillManager", t).AddComponent<SkillManager>();
		// Five skills, each tied to an orb type, with base prices from 1000 to 2000.
		skills.skills = new[] {
			Skill("Magnet", Orb.OrbType.Magnet, 1000), Skill("Shield", Orb.OrbType.Shield, 1000),
			Skill("Speed up", Orb.OrbType.SpeedUp, 1500), Skill("Heart", Orb.OrbType.Heart, 2000),
			Skill("Armor", Orb.OrbType.Armor, 1500)
		};

		InAppPurchaseManager iap = Obj("InAppPurchaseManager", t).AddComponent<InAppPurchaseManager>();
		// Three gem packs, and one non-consumable product that grants 0 gems.
		iap.products = new[] {
			new GemProduct { id = "gems_10000", gems = 10000, price = "$0.99" },
			new GemProduct { id = "gems_60000", gems = 60000, price = "$4.99" },
			new GemProduct { id = "gems_150000", gems = 150000, price = "$9.99" },
			new GemProduct { id = "no_ads", gems = 0, price = "$1.99", consumable = false }
		};

		BuildSpawnGroups(t);

		ShareAndRate share = Obj("ShareAndRate", t).AddComponent<ShareAndRate>();
		// A blank 64x32 texture for the share banner.
		share.shareBanner = new Texture2D(64, 32);
		return go;
	}

	static Skill Skill(string name, Orb.OrbType type, int price)
	{
		// The icon sprite takes the skill's name, for example "Speed up".
		return new Skill { name = name, type = type, basePrice = price, icon = Spr(name) };
	}

	// Obstacles of the four areas, explosive ones among them; their count per area and spacing.
	static void BuildEnviroment(Transform game)
	{
		EnviromentManager env = Obj("EnviromentManager", game).AddComponent<EnviromentManager>();
		// All private fields of EnviromentManager, set by name through Set, so a renamed field
		// throws MissingMemberException here.
		Set(env, "asteroidsCount", 12);
		Set(env, "spaceRadius", 150f);
		Set(env, "density", 40f);
		Set(env, "computeFrequency", 0.5f);
		// Starts as an empty list of object groups.
		Set(env, "objectGroups", new List<ObjectGroup>());
		Set(env, "_sand", new List<Obstacle> { Asteroid("sand_rock", Obstacle.Type.Sand, 1.2f), Asteroid("sand_boulder", Obstacle.Type.Sand, 1.8f) });
		Set(env, "_frost", new List<Obstacle> { Asteroid("ice_rock", Obstacle.Type.Frost, 1.3f), Asteroid("ice_shard", Obstacle.Type.Frost, 1f) });
		// Only the flame and junk areas contain explosive obstacles: two and one.
		Set(env, "_flame", new List<Obstacle> { Asteroid("lava_rock", Obstacle.Type.Flame, 1.4f), Explosive("fire_mine", Obstacle.Type.Flame), Explosive("fire_bomb", Obstacle.Type.Flame) });
		Set(env, "_junk", new List<Obstacle> { Asteroid("scrap", Obstacle.Type.Junk, 1.2f), Asteroid("satellite", Obstacle.Type.Junk, 1.6f), Explosive("fuel_tank", Obstacle.Type.Junk) });
	}

	static GameObject ObstacleObject(string name)
	{
		// Obstacle prefabs are sprites with a mass-20 body that is not kinematic.
		GameObject go = Obj(name, prefabs);
		go.AddComponent<SpriteRenderer>().sprite = Spr(name);
		Body(go, 20f);
		return go;
	}

	static Obstacle Asteroid(string name, Obstacle.Type type, float radius)
	{
		GameObject go = ObstacleObject(name);
		// The collider radius comes from the caller, for example 1.8 for sand_boulder.
		go.AddComponent<CircleCollider2D>().radius = radius;
		Asteroid a = go.AddComponent<Asteroid>();
		a.type = type;
		// Two hit clips, named like "sand_rock_hit0" and "sand_rock_hit1".
		a.hitSounds = Clips(name + "_hit", 2);
		a.randomizeEuler = true;
		return a;
	}

	static Obstacle Explosive(string name, Obstacle.Type type)
	{
		GameObject go = ObstacleObject(name);
		go.AddComponent<CircleCollider2D>().radius = 1.1f;
		// The "explosion" child with its ParticleSystem is in place before the ExplosiveObstacle
		// component is added.
		Obj("explosion", go.transform, typeof(ParticleSystem));
		ExplosiveObstacle e = go.AddComponent<ExplosiveObstacle>();
		e.type = type;
		e.hitSounds = Clips(name + "_hit", 2);
		e.explosionSound = Clips(name + "_explosion", 2);
		// A force of 500, with two hit clips and two explosion clips each.
		e.explosionForce = 500f;
		return e;
	}

	// Gems (three kinds unlocked by combo) and the boosters: heart, shield, speed-up, armor, magnet, token.
	static void BuildOrbs(Transform game)
	{
		OrbManager orbs = Obj("OrbManager", game).AddComponent<OrbManager>();
		// The curve runs from 1 at time 0 to 0.3 at time 1.
		orbs.pickUpCurve = new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(1f, 0.3f));
		// Heart, armor and token have no booster prefab. Shield, speed-up and magnet each get one.
		orbs.heart = OrbClass("heart", Orb.OrbType.Heart, null, 15, 30);
		orbs.armor = OrbClass("armor", Orb.OrbType.Armor, null, 10, 25);
		orbs.token = OrbClass("token", Orb.OrbType.Token, null, 20, 40);
		orbs.shield = OrbClass("shield", Orb.OrbType.Shield, ShieldBooster(), 15, 30);
		orbs.speedUp = OrbClass("speedUp", Orb.OrbType.SpeedUp, SpeedBooster(), 20, 35);
		orbs.magnet = OrbClass("magnet", Orb.OrbType.Magnet, BoosterObject<MagnetBooster>("magnet_booster"), 12, 25);

		// Gems spawn every 1 to 3 units of delay, far more often than the boosters (10 to 45).
		var gem = new OrbManager.GemOrbClass { minDelay = 1, maxDelay = 3 };
		// GemKind takes name, combo level, cost, chance and pool size. Red, for example, gives an
		// orb of level 10 worth 20, with chance 20 and a pool of 10.
		gem._gems = new[] { GemKind("green", 0, 1, 100, 60), GemKind("blue", 5, 5, 40, 20), GemKind("red", 10, 20, 20, 10) };
		Set(gem, "_name", "gem");
		// The class's own prefab is the green gem prefab, read back from the "gem" field that
		// GemKind set.
		Set(gem, "_prefab", Get(gem._gems[0], "gem"));
		// The class pool is 0, while each kind carries its own pool size (60, 20 and 10).
		Set(gem, "_poolSize", 0);
		orbs.gem = gem;
	}

	/// <summary>
	/// Shared by ordinary orbs (T = Orb) and gems (T = Gem), so both get the same collider, sprite
	/// and sound setup.
	/// </summary>
	static T OrbPrefab<T>(string name, Orb.OrbType type, int level) where T : Orb
	{
		GameObject go = Obj(name, prefabs);
		go.AddComponent<SpriteRenderer>().sprite = Spr(name);
		CircleCollider2D col = go.AddComponent<CircleCollider2D>();
		col.radius = 0.8f;
		col.isTrigger = true;   // picked up by distance (OrbManager); the player's bones take only obstacles as hits
		T orb = go.AddComponent<T>();
		orb.type = type;
		// For gems, the level is the combo level passed in by GemKind. OrbClass always passes 1.
		orb.level = level;
		orb.pickUpSound = Clip(name + "_pickup");
		return orb;
	}

	static OrbManager.OrbClass OrbClass(string name, Orb.OrbType type, Booster booster, float minDelay, float maxDelay)
	{
		var c = new OrbManager.OrbClass { minDelay = minDelay, maxDelay = maxDelay };
		Set(c, "_name", name);
		// The prefab is named with an "_orb" suffix, for example "heart_orb".
		Set(c, "_prefab", OrbPrefab<Orb>(name + "_orb", type, 1));
		// Three pooled instances per booster orb, spawned within a radius of 100.
		Set(c, "_poolSize", 3);
		Set(c, "_spawnRadius", 100f);
		Set(c, "_booster", booster);
		return c;
	}

	static OrbManager.GemOrbClass.GemKind GemKind(string name, int comboLevel, int cost, int chance, int poolSize)
	{
		Gem gem = OrbPrefab<Gem>(name + "_gem", Orb.OrbType.Gem, comboLevel);
		gem.cost = cost;
		var kind = new OrbManager.GemOrbClass.GemKind { name = name, chance = chance };
		// Set is used here because these members of GemKind are not assigned in the initializer.
		Set(kind, "gem", gem);
		Set(kind, "poolSize", poolSize);
		return kind;
	}

	static T BoosterObject<T>(string name) where T : Booster
	{
		GameObject go = Obj(name, prefabs);
		go.AddComponent<SpriteRenderer>().sprite = Spr(name);
		T b = go.AddComponent<T>();
		// Every booster shares these duration and appear settings. Only the sound clip name
		// differs.
		Set(b, "durationMultipiller", 2f);
		Set(b, "minDuration", 5f);
		Set(b, "appearSpeed", 5f);
		Set(b, "pickUpSound", Clip(name + "_sound"));
		return b;
	}

	static Booster ShieldBooster()
	{
		Shield s = BoosterObject<Shield>("shield_booster");
		// On the player layer, so the self-collision rule set in Build keeps it from colliding
		// with the player's parts.
		s.gameObject.layer = PlayerLayer;
		// A radius-3 collider with a PointEffector2D. The private force is set to 200.
		s.gameObject.AddComponent<CircleCollider2D>().radius = 3f;
		s.gameObject.AddComponent<PointEffector2D>();
		Set(s, "force", 200f);
		return s;
	}

	static Booster SpeedBooster()
	{
		SpeedUp s = BoosterObject<SpeedUp>("speedUp_booster");
		// A trail one unit wide, and a private minimum speed of 30.
		s.gameObject.AddComponent<TrailRenderer>().startWidth = 1f;
		Set(s, "minSpeed", 30f);
		return s;
	}

	// Particle effects: one Effect (with its ParticleSystem) per kind, kept under the manager.
	static void BuildParticles(Transform game)
	{
		ParticleManager pm = Obj("ParticleManager", game).AddComponent<ParticleManager>();
		// Bursts get a default emission count of 10. Sparks and the gem effect get 3.
		pm.sandBurst = Effect(pm.transform, "sandBurst", 10);
		pm.sandSpark = Effect(pm.transform, "sandSpark", 3);
		pm.metalBurst = Effect(pm.transform, "metalBurst", 10);
		pm.gem = Effect(pm.transform, "gem", 3);
		pm.gemBurst = Effect(pm.transform, "gemBurst", 10);
		pm.frostBurst = Effect(pm.transform, "frostBurst", 10);
		pm.frostSpark = Effect(pm.transform, "frostSpark", 3);
		pm.metalSpark = Effect(pm.transform, "metalSpark", 3);
		pm.flameBurst = Effect(pm.transform, "flameBurst", 10);
	}

	static ParticleManager.ParticelEffect Effect(Transform parent, string name, int count)
	{
		// Each effect is its own child of the ParticleManager, holding a ParticleSystem and an
		// Effect.
		GameObject go = Obj(name, parent, typeof(ParticleSystem));
		Effect effect = go.AddComponent<Effect>();
		var pe = new ParticleManager.ParticelEffect();
		// Both members are set through Set, by name.
		Set(pe, "effect", effect);
		Set(pe, "defaultEmissionCount", count);
		return pe;
	}

	// Shop items in three groups (levels 0-2; level 0 is free and worn at first) and the naked outfit.
	static void BuildShop(Transform game)
	{
		ShopManager shop = Obj("ShopManager", game).AddComponent<ShopManager>();
		// The naked items are level 1, cost 0 and have no attributes.
		shop.nakedCostume = CostumePrefab("naked_costume", "Naked", 1, 0, new ItemAttribute[0]);
		shop.nakedHelmet = HelmetPrefab("naked_helmet", "No helmet", 1, 0, new ItemAttribute[0]);
		shop.nakedjetpack = JetpackPrefab("naked_jetpack", "Old jetpack", 1, 0, new ItemAttribute[0]);
		// Each group lists its items by level, 0 to 2. Level 0 items have price 0.
		shop.itemGroups = new List<ItemGroup> {
			Group("Costumes", Item.Type.Costume, new List<Item> {
				CostumePrefab("costume_0", "Space suit", 0, 0, Attrs(ItemAttribute.Type.Health, 1)),
				CostumePrefab("costume_1", "Heavy suit", 1, 15000, Attrs(ItemAttribute.Type.Health, 2, ItemAttribute.Type.Armor, 1)),
				CostumePrefab("costume_2", "Golden suit", 2, 60000, Attrs(ItemAttribute.Type.Health, 3, ItemAttribute.Type.Armor, 2, ItemAttribute.Type.Magnet, 1)) }),
			Group("Helmets", Item.Type.Helmet, new List<Item> {
				HelmetPrefab("helmet_0", "Glass helmet", 0, 0, Attrs(ItemAttribute.Type.Armor, 1)),
				HelmetPrefab("helmet_1", "Steel helmet", 1, 10000, Attrs(ItemAttribute.Type.Armor, 2)),
				HelmetPrefab("helmet_2", "Force helmet", 2, 40000, Attrs(ItemAttribute.Type.Armor, 3, ItemAttribute.Type.Shield, 1)) }),
			Group("Jetpacks", Item.Type.Jetpack, new List<Item> {
				JetpackPrefab("jetpack_0", "Starter jetpack", 0, 0, Attrs(ItemAttribute.Type.Speed, 1)),
				JetpackPrefab("jetpack_1", "Turbo jetpack", 1, 20000, Attrs(ItemAttribute.Type.Speed, 2, ItemAttribute.Type.Magnet, 1)),
				JetpackPrefab("jetpack_2", "Rocket jetpack", 2, 80000, Attrs(ItemAttribute.Type.Speed, 3, ItemAttribute.Type.Magnet, 2, ItemAttribute.Type.Health, 1)) })
		};
	}

	static ItemGroup Group(string name, Item.Type type, List<Item> items)
	{
		// Each group's "soon" icon is named after the group, for example "Helmets_soon".
		return new ItemGroup { name = name, type = type, items = items, soonIcon = Spr(name + "_soon") };
	}

	static ItemAttribute[] Attrs(params object[] typeLevel)
	{
		// Arguments come in type/level pairs. Attrs(Health, 2, Armor, 1) gives 4 / 2 = 2
		// attributes: Health level 2 and Armor level 1. An odd trailing argument is dropped by the
		// integer division.
		var attrs = new ItemAttribute[typeLevel.Length / 2];
		for (int i = 0; i < attrs.Length; i++)
		{
			var type = (ItemAttribute.Type)typeLevel[2 * i];
			// The (int) unboxing needs an int literal as each level, or it throws
			// InvalidCastException. The description is the type's name and the sprite is named
			// like "Health_bar".
			attrs[i] = new ItemAttribute { type = type, level = (int)typeLevel[2 * i + 1], desc = type.ToString(), sprite = Spr(type + "_bar") };
		}
		return attrs;
	}

	static void Describe(Item item, string name, int level, int price, ItemAttribute[] attrs, Item.Type type)
	{
		// The item id is the prefab's object name, so the id passed to Obj becomes the item id,
		// and the icon gets the "_icon" suffix.
		item.id = item.gameObject.name;
		item.itemName = name;
		// For example "Heavy suit (level 1)".
		item.desc = name + " (level " + level + ")";
		item.icon = Spr(item.id + "_icon");
		item.color = new Color(1f, 1f, 1f, 1f);
		item.level = level;
		item.price = price;
		item.type = type;
		item.attributes = attrs;
	}

	static PlayerBone Bone(Transform parent, string name, PlayerBone.PartType type, Vector2 pos, Vector2 size)
	{
		GameObject go = Obj(name, parent);
		go.transform.localPosition = pos;
		go.AddComponent<SpriteRenderer>().sprite = Spr(name);
		// Each bone has its own mass-1 body that is not kinematic, joined to the others only by
		// hinges.
		Body(go, 1f);
		go.AddComponent<BoxCollider2D>().size = size;
		// On the player layer, so the bones of one outfit don't collide with each other.
		go.layer = PlayerLayer;
		PlayerBone bone = go.AddComponent<PlayerBone>();
		bone.type = type;
		bone.damagable = true;
		return bone;
	}

	static HingeJoint2D Hinge(PlayerBone bone, PlayerBone to, Vector2 anchor)
	{
		HingeJoint2D h = bone.gameObject.AddComponent<HingeJoint2D>();
		// The joint sits on the bone and connects to the target's body.
		h.connectedBody = to.GetComponent<Rigidbody2D>();
		h.anchor = anchor;
		return h;
	}

	static Costume CostumePrefab(string id, string name, int level, int price, ItemAttribute[] attrs)
	{
		GameObject go = Obj(id, prefabs);
		Costume c = go.AddComponent<Costume>();
		Describe(c, name, level, price, attrs, Item.Type.Costume);
		// The body is at the origin. The head is 1.1 above it, the arm to the right and the leg
		// below.
		PlayerBone body = Bone(go.transform, "body", PlayerBone.PartType.Body, Vector2.zero, new Vector2(1f, 1.4f));
		PlayerBone head = Bone(go.transform, "head", PlayerBone.PartType.Head, new Vector2(0, 1.1f), new Vector2(0.8f, 0.8f));
		PlayerBone arm = Bone(go.transform, "arm", PlayerBone.PartType.Arm, new Vector2(0.6f, 0.2f), new Vector2(0.3f, 0.9f));
		PlayerBone leg = Bone(go.transform, "leg", PlayerBone.PartType.Leg, new Vector2(0.2f, -1f), new Vector2(0.35f, 1f));
		// Head, arm and leg are each hinged to the body, with anchors in the moving bone's local
		// space.
		Hinge(head, body, new Vector2(0, -0.4f));
		Hinge(arm, body, new Vector2(0, 0.4f));
		Hinge(leg, body, new Vector2(0, 0.5f));
		// Four bones in the order body, head, arm, leg. The body also serves as the jetpack bone.
		c.bones = new[] { body, head, arm, leg };
		c.headBone = head;
		c.jetpackBone = body;
		return c;
	}

	static Helmet HelmetPrefab(string id, string name, int level, int price, ItemAttribute[] attrs)
	{
		GameObject go = Obj(id, prefabs);
		Helmet h = go.AddComponent<Helmet>();
		Describe(h, name, level, price, attrs, Item.Type.Helmet);
		PlayerBone shell = Bone(go.transform, "shell", PlayerBone.PartType.Helmet, Vector2.zero, new Vector2(1f, 1f));
		// The single shell bone gets a fresh HingeJoint2D with no connected body as its private
		// mainHinge.
		Set(shell, "mainHinge", shell.gameObject.AddComponent<HingeJoint2D>());
		h.bones = new[] { shell };
		return h;
	}

	static Jetpack JetpackPrefab(string id, string name, int level, int price, ItemAttribute[] attrs)
	{
		GameObject go = Obj(id, prefabs);
		go.AddComponent<SpriteRenderer>().sprite = Spr(id);
		// The jetpack itself is on the player layer and carries its own mass-2 body and box
		// collider, unlike costumes, whose bodies sit on bone children.
		go.layer = PlayerLayer;
		Body(go, 2f);
		go.AddComponent<BoxCollider2D>().size = new Vector2(0.8f, 1.2f);
		go.AddComponent<TrailRenderer>().startWidth = 0.5f;
		Jetpack j = go.AddComponent<Jetpack>();
		Describe(j, name, level, price, attrs, Item.Type.Jetpack);
		// The Controller component sits on the jetpack prefab, next to the Jetpack item.
		go.AddComponent<Controller>();
		go.AddComponent<HingeJoint2D>().anchor = new Vector2(0, 0.3f);   // where the costume's back is strapped on
		// The flame effect sits 0.8 below the jetpack's origin.
		Obj("flame", go.transform, typeof(ParticleSystem)).transform.localPosition = new Vector3(0, -0.8f, 0);
		return j;
	}

	// Clips of the sound manager (blank, with lengths) and its settings.
	static void BuildSound(Transform game)
	{
		SoundManager s = Obj("SoundManager", game).AddComponent<SoundManager>();
		Set(s, "introDelay", 0.2f);
		// A new Settings object, assigned through the private field.
		Set(s, "_settings", new SoundManager.Settings());
		// The two themes last 120 s and the intro 2 s. Other single clips keep the 0.5 s default.
		s.menuTheme = Clip("menuTheme", 120f);
		s.mainTheme = Clip("mainTheme", 120f);
		s.intro = Clip("intro", 2f);
		s.startSound = Clip("start");
		s.deniedSound = Clip("denied");
		s.comboSound = Clip("combo");
		s.purchaseSound = Clip("purchase");
		s.equipSound = Clip("equip");
		s.orbSound = Clip("orb");
		s.buttonClickSound = Clip("click");
		s.swipeSound = Clip("swipe");
		s.coinSound = Clip("coin");
		s.death = Clip("death");
		s.freeze = Clip("freeze");
		s.lifeDown = Clip("lifeDown");
		// The arrays hold 2 or 3 variants each, named like grunt0, grunt1, grunt2.
		s.grunt = Clips("grunt", 3);
		s.stone = Clips("stone", 3);
		s.metal = Clips("metal", 3);
		s.flesh = Clips("flesh", 3);
		s.cough = Clips("cough", 2);
		s.armorDown = Clips("armorDown", 2);
		s.armorUp = Clips("armorUp", 2);
		s.laughter = Clips("laughter", 3);
	}

	// Gem shapes for the gems-only stage: each group's first instance lists the gem positions.
	static void BuildSpawnGroups(Transform game)
	{
		SpawnManager sm = Obj("SpawnManager", game).AddComponent<SpawnManager>();
		// A grid of 20 with cells of 2.
		sm.gridSize = 20;
		sm.cellSize = 2;
		var groups = new List<ObjectGroup>();
		// Twelve points 30 degrees apart on a circle of radius 6: i = 0 gives (6, 0) and i = 3
		// gives (0, 6).
		groups.Add(Shape("diamond", p => { for (int i = 0; i < 12; i++) { float a = i * Mathf.PI / 6; p.Add(new Vector3(Mathf.Cos(a) * 6, Mathf.Sin(a) * 6, 0)); } }));
		// Fifteen points in a vertical line from y = 0 to y = 35, 2.5 apart.
		groups.Add(Shape("column", p => { for (int i = 0; i < 15; i++) p.Add(new Vector3(0, i * 2.5f, 0)); }));
		// The x factor follows i % 4 as 0, 1, 1, 0, so x runs -2, 2, 2, -2 and repeats, while y
		// climbs by 2.
		groups.Add(Shape("zigzag", p => { for (int i = 0; i < 16; i++) p.Add(new Vector3((i % 4 < 2 ? i % 2 : 1 - i % 2) * 4 - 2, i * 2f, 0)); }));
		// Assigned through the private field.
		Set(sm, "_spawnGroups", groups);
	}

	static ObjectGroup Shape(string name, Action<List<Vector3>> points)
	{
		var list = new List<Vector3>();
		// The callback fills the list. Each point becomes one spawned object of scale 1.
		points(list);
		var spawned = new List<ObjectGroup.Instance.SpawnedObject>();
		foreach (Vector3 p in list)
			spawned.Add(new ObjectGroup.Instance.SpawnedObject { position = p, scale = new Vector3(1, 1, 1) });
		// A single instance holding every point, with its count equal to the number of points.
		return new ObjectGroup { name = name, spawnRadius = 10, instances = new List<ObjectGroup.Instance> { new ObjectGroup.Instance { count = spawned.Count, spawned = spawned } } };
	}

	// ---- the player: Face, fire and snow effects, the jetpack sound source ----

	static GameObject BuildPlayer()
	{
		GameObject go = Obj("Player", null, typeof(AudioSource));
		Player player = go.AddComponent<Player>();
		GameObject face = Obj("Face", go.transform, typeof(SpriteRenderer));
		Face faceScript = face.AddComponent<Face>();
		Set(faceScript, "neutralSprite", Spr("face_neutral"));
		var faces = new List<Sprite>();
		// One sprite per FaceState, in the order Enum.GetValues returns, which is by underlying
		// value.
		foreach (Face.FaceState state in Enum.GetValues(typeof(Face.FaceState)))
			faces.Add(Spr("face_" + state));
		Set(faceScript, "stateSprites", faces.ToArray());
		Set(player, "_face", faceScript);
		// The player's private health starts at 1.
		Set(player, "_health", 1);
		player.fire = Obj("fire", go.transform).AddComponent<ParticleSystem>();
		player.snow = Obj("snow", go.transform).AddComponent<ParticleSystem>();
		player.jetpackSound = Clip("jetpack", 3f);
		// The jetpack clip doubles as the player's AudioSource clip.
		go.GetComponent<AudioSource>().clip = player.jetpackSound;
		return go;
	}

	// ---- the screenshot camera (turned off by Game.Init) ----

	static GameObject BuildScreenshotTaker()
	{
		GameObject go = Obj("ScreenshotTaker", null);
		Camera cam = go.AddComponent<Camera>();
		cam.orthographic = true;
		// The render texture is 255x330 with a 24-bit depth buffer, the same size as resWidth and
		// resHeight below.
		cam.targetTexture = new RenderTexture(255, 330, 24);
		ScreenshotTaker st = go.AddComponent<ScreenshotTaker>();
		st.resWidth = 255;
		st.resHeight = 330;
		// A Text under a non-UI object, named "gemCount_text".
		Label(go.transform, "gemCount_text", "0");
		return go;
	}

	// ---- the UI canvas: every panel with the children src looks up ----

	static GameObject BuildUI()
	{
		// The canvas root. Panels made below are its children in creation order, which is also the
		// order Host.Screen prints them.
		GameObject go = UI("UI", null, typeof(Canvas), typeof(CanvasScaler), typeof(GraphicRaycaster), typeof(Image), typeof(UIManager));
		Rect(go.transform).sizeDelta = new Vector2(720, 1280);
		Transform ui = go.transform;

		Obj("EventSystem", ui, typeof(StandaloneInputModule));
		// The logo carries an Image and an Animator.
		UI("logo", ui, typeof(Image), typeof(Animator));
		Label(ui, "fps", "60");

		HomeMenu home = Panel<HomeMenu>(ui, "HomeMenu", Kind.Chained);
		Btn(home.transform, "play_button", "Play");
		// Btn returns the button, so Img puts the reminder image under it. Host.AddTexts prints
		// such images as "(dot)".
		Img(Btn(home.transform, "mainMenu_button", "Menu").transform, "reminder_image");
		Btn(home.transform, "settings_button", "Settings");
		Btn(home.transform, "info_button", "Info");
		Btn(home.transform, "googlePlay_button", "Google Play");
		Btn(home.transform, "share_button", "Share");
		Btn(home.transform, "rate_button", "Rate");

		MainMenu main = Panel<MainMenu>(ui, "MainMenu", Kind.Screen);
		Img(Btn(main.transform, "getGemsMenu_button", "Get gems").transform, "getGemsMenuReminder_image");
		Img(Btn(main.transform, "skillMenu_button", "Skills").transform, "skillMenuReminder_image");
		Img(Btn(main.transform, "clothMenu_button", "Shop").transform, "clothMenuReminder_image");
		Img(Btn(main.transform, "slotMachine_button", "Slot machine").transform, "reminder_image");

		// These panels are created between MainMenu and GooglePlayMenu, so that is their sibling
		// order under UI.
		BuildShopMenu(ui);
		BuildSettingsMenu(ui);
		BuildEndSessionMenu(ui);

		GooglePlayMenu gp = Panel<GooglePlayMenu>(ui, "GooglePlayMenu", Kind.Screen);
		Btn(gp.transform, "signIn_button", "Sign in");
		Label(gp.transform, "userName_text", "");

		BuildInfoMenu(ui);
		BuildSkillMenu(ui);

		// A single back button at the canvas root, next to the panels rather than inside one.
		Dui<DUIButton>(ui, "back_button", "Back");

		InAppPurchaseMenu iap = Panel<InAppPurchaseMenu>(ui, "InAppPurchaseMenu", Kind.Screen);
		Button product = Btn(iap.transform, "product_button", null);
		// A taller button than the default, with no label. Its gems_text and price_text children
		// take that role.
		Rect(product).sizeDelta = new Vector2(600, 120);
		Label(product.transform, "gems_text", "0");
		Label(product.transform, "price_text", "");

		// Both dialogs are overlays. Their children are added with the exact names in BuildDialog
		// and BuildInputDialog.
		BuildDialog(Panel<DUIDialogMenu>(ui, "DialogMenu"));
		BuildInputDialog(Panel<DUIInputDialog>(ui, "InputMenu"));

		DifficultySurvey survey = Panel<DifficultySurvey>(ui, "DifficultySurvey");
		Label(survey.transform, "question_text", "How hard is the game?");
		Btn(survey.transform, "easy_button", "Easy");
		Btn(survey.transform, "normal_button", "Normal");
		Btn(survey.transform, "hard_button", "Hard");

		Panel<DUIWaitMenu>(ui, "WaitMenu");

		SlotMachine slot = Panel<SlotMachine>(ui, "SlotMachine", Kind.Screen);
		// Three gem prizes: 500, 1000 and 5000.
		slot.prizes = new[] {
			new QuestManager.QuestReward { type = QuestManager.QuestReward.RewardType.Gems, amount = 500 },
			new QuestManager.QuestReward { type = QuestManager.QuestReward.RewardType.Gems, amount = 1000 },
			new QuestManager.QuestReward { type = QuestManager.QuestReward.RewardType.Gems, amount = 5000 }
		};
		Btn(slot.transform, "spin_button", "Spin");
		Label(slot.transform, "tokens_text", "0");
		Label(slot.transform, "prize_text", "");

		Panel<FacebookMenu>(ui, "FacebookMenu", Kind.Screen);

		GemCount gems = Panel<GemCount>(ui, "GemCount");
		// Shrinks the panel back from 720x1280 to 300x80.
		Rect(gems).sizeDelta = new Vector2(300, 80);
		Label(gems.transform, "count_text", "0");

		// Made with UI, so it has a RectTransform but is not a panel.
		UI("GemParticles", ui, typeof(ParticleSystem), typeof(GemParticles));
		return go;
	}

	static void BuildShopMenu(Transform ui)
	{
		ShopMenu shop = Panel<ShopMenu>(ui, "ShopMenu", Kind.Screen);
		Transform t = shop.transform;
		DUIHorizontalSwapper swapper = UI<DUIHorizontalSwapper>("panels_dUIHorizontalSwapper", t);
		// The nesting gives the path
		// panels_dUIHorizontalSwapper/mask/container/selector_dUISwipeSelector/icon_image.
		Transform container = UI("container", UI("mask", swapper.transform).transform).transform;
		Img(UI<DUISwipeSelector>("selector_dUISwipeSelector", container).transform, "icon_image");
		Label(t, "name_text", "");
		Label(t, "desc_text", "");
		// The three buttons below get sibling indexes 0, 1 and 2, so Host.Click on
		// ".../switch_dUIRadio/helmets" chooses index 1.
		DUIRadio radio = UI<DUIRadio>("switch_dUIRadio", t);
		Btn(radio.transform, "costumes", "Costumes");
		Btn(radio.transform, "helmets", "Helmets");
		Btn(radio.transform, "jetpacks", "Jetpacks");
		Label(t, "price_text", "0");
		Dui<DUIButton>(t, "rightSwipe_button", ">");
		Dui<DUIButton>(t, "leftSwipe_button", "<");
		// Three bars, attributeBar0 to attributeBar2. The largest attribute list in BuildShop also
		// has three entries.
		for (int i = 0; i < 3; i++)
			Rect(Img(t, "attributeBar" + i)).sizeDelta = new Vector2(300, 20);
		Btn(t, "preview_button", "Preview");
		Dui<DUIButton>(t, "info_button", "i");
		// A label per state: Buy, Equip, Equipped, Soon.
		StateButton(t, "action_dUIStateButton", "Buy", "Equip", "Equipped", "Soon");
		// A panel nested in the shop panel. Host.AddTexts skips it and Host.Screen prints it on
		// its own.
		DUIPanel info = Panel<DUIPanel>(t, "infoPanel");
		Label(info.transform, "text", "");
		Btn(info.transform, "okay_button", "Okay");
		// The preview panel is a child of the canvas, not of the shop, but the shop holds it
		// through its private "preview" field.
		Set(shop, "preview", Panel<PreviewMenu>(ui, "PreviewMenu", Kind.Screen));
	}

	static void BuildSettingsMenu(Transform ui)
	{
		Transform t = Panel<SettingsMenu>(ui, "SettingsMenu", Kind.Screen).transform;
		// Unity Toggles and Sliders each get a "label" child, so Host.AddTexts prints their text
		// under the control's name.
		Label(UI<Toggle>("showFPS_toggle", t, typeof(Image)).transform, "label", "Show FPS");
		Label(UI<Toggle>("disableBackground_toggle", t, typeof(Image)).transform, "label", "Background");
		Label(UI<Slider>("musicVolume_slider", t).transform, "label", "Music");
		Label(UI<Slider>("effectsVolume_slider", t).transform, "label", "Effects");
		Btn(t, "resetSave_button", "Reset save");
		Label(t, "version_text", "0");   // texts the game writes hold numbers, which Local leaves alone
		Label(t, "devMode_text", "Dev mode");
		Btn(t, "report_button", "Report");
		Btn(t, "lang_button", "Language");
	}

	static void BuildEndSessionMenu(Transform ui)
	{
		Transform t = Panel<EndSessionMenu>(ui, "EndSessionMenu", Kind.Chained).transform;
		Btn(t, "restart_button", "Restart");
		Label(t, "sessionScore_text", "0");
		Label(t, "newRecord_text", "New record!");
		// A nested objectives panel holding three objective bars.
		ObjectiveBars(Panel<ObjectivesMenu>(t, "Objectives").transform);
		Label(t, "distance_text", "0");
		Label(t, "gems_text", "0");
		Img(t, "gemIcon");
		Btn(t, "goHome_button", "Home");
	}

	static void BuildInfoMenu(Transform ui)
	{
		Transform t = Panel<InfoMenu>(ui, "InfoMenu", Kind.Screen).transform;
		Label(t, "pageNumber_text", "1/1");

		CompleteObjectivesMenu com = Panel<CompleteObjectivesMenu>(t, "CompleteObjectivesMenu");
		// Only this panel gets a CanvasGroup.
		com.gameObject.AddComponent<CanvasGroup>();
		Transform list = UI("Objectives", com.transform).transform;
		// One bar inside an "Objectives" container that is not a panel.
		ObjectiveBar(list, "bar_dUIObjectiveBar");
		Dui<DUIButton>(com.transform, "leftSwipe_button", "<");
		Dui<DUIButton>(com.transform, "rightSwipe_button", ">");

		StatisticMenu stats = Panel<StatisticMenu>(t, "StatisticMenu");
		// Two rows, each with a key and a value Text.
		foreach (string row in new[] { "statRecord", "statTotal" })
		{
			Transform r = UI(row, stats.transform).transform;
			Label(r, "key", "");
			Label(r, "value", "");
		}
		// Each stat pairs a display name with a value name. Only "secondsInSpace" is marked as a
		// time span.
		stats.statsTotal = new[] {
			Stat("Distance traveled", "totalDistance"), Stat("Gems earned", "totalGemsEarned"), Stat("Gems spent", "totalGemsSpent"),
			Stat("Games played", "totalSessionsPlayed"), Stat("Time in space", "secondsInSpace", true),
			Stat("Boosters picked up", "totalOrbsPickedUp"), Stat("Shields picked up", "totalShieldsPickedUp"),
			Stat("Hearts picked up", "totalHeartsPickedUp"), Stat("Magnets picked up", "totalMagnetsPickedUp"),
			Stat("Resurrections", "totalResurrectionsCount"), Stat("Helmets lost", "helmetsLost"),
			Stat("Objectives completed", "objectivesCompleted"), Stat("Items purchased", "totalItemPurchased"),
			Stat("Skills upgraded", "totalSkillsIncreased"), Stat("Tokens collected", "totalTokensCollected")
		};
		stats.statsRecord = new[] {
			Stat("Best score", "highscore"), Stat("Best distance", "highscoreDistance"), Stat("Most gems in a run", "highscoreGems")
		};
	}

	static StatisticMenu.Stat Stat(string name, string field, bool time = false)
	{
		return new StatisticMenu.Stat { name = name, _valueName = field, isTimeSpan = time };
	}

	static void BuildSkillMenu(Transform ui)
	{
		Transform t = Panel<SkillMenu>(ui, "SkillMenu", Kind.Screen).transform;
		SkillBar bar = Panel<SkillBar>(t, "skill_bar");
		Rect(bar).sizeDelta = new Vector2(700, 150);
		// "Max" serves as both the inactive and the activated label, and the disabled state has an
		// empty label.
		StateButton(UI("actionPanel", bar.transform).transform, "action_dUIStateButton", "Upgrade", "Max", "Max", "");
		Transform info = UI("infopanel", bar.transform).transform;
		Img(info, "skillIcon_image");
		Label(info, "name_text", "");
		Label(info, "price_text", "0");
		ProgressBar(info, "skill_dUIProgressBar");
	}

	// ---- the DUI pieces (children as the DUI classes expect them) ----

	static DUIProgressBar ProgressBar(Transform parent, string name)
	{
		DUIProgressBar bar = UI<DUIProgressBar>(name, parent, typeof(Image));
		// A "fill" image and a "value_text" under the bar.
		Img(bar.transform, "fill");
		Label(bar.transform, "value_text", "0");
		return bar;
	}

	static DUIToggle Toggle(Transform parent, string name, string label)
	{
		DUIToggle toggle = Dui<DUIToggle>(parent, name, label);
		// An "on" image is added after the optional label.
		Img(toggle.transform, "on");
		return toggle;
	}

	// A state button with a labelled child per state.
	static DUIStateButton StateButton(Transform parent, string name, string active, string inactive, string activated, string disabled)
	{
		// Four Text children named after the states active, inactive, activated and disabled.
		DUIStateButton b = UI<DUIStateButton>(name, parent, typeof(Image));
		Label(b.transform, "active", active);
		Label(b.transform, "inactive", inactive);
		Label(b.transform, "activated", activated);
		Label(b.transform, "disabled", disabled);
		return b;
	}

	static DUIObjectiveBar ObjectiveBar(Transform parent, string name)
	{
		DUIObjectiveBar bar = UI<DUIObjectiveBar>(name, parent, typeof(Image));
		Rect(bar).sizeDelta = new Vector2(700, 100);
		Label(bar.transform, "name_text", "0");
		Label(bar.transform, "reward_text", "0");
		ProgressBar(bar.transform, "progress_dUIProgressBar");
		// A toggle with no label, so only its "on" image is added.
		Toggle(bar.transform, "state_dUIToggle", null);
		Img(bar.transform, "check_image");
		return bar;
	}

	static void ObjectiveBars(Transform parent)
	{
		string[] names = { "first_dUIObjectiveBar", "second_dUIObjectiveBar", "third_dUIObjectiveBar" };
		// The bars are laid out 100 apart, at y = 0, -100 and -200, each as tall as ObjectiveBar
		// makes it (100).
		for (int i = 0; i < 3; i++)
			Rect(ObjectiveBar(parent, names[i])).anchoredPosition = new Vector2(0, -100 * i);
	}

	static void BuildDialog(DUIDialogMenu dialog)
	{
		// The dialog's child names are capitalised: Text, Yes, No, OK, Icon.
		Label(dialog.transform, "Text", "");
		Btn(dialog.transform, "Yes", "Yes");
		Btn(dialog.transform, "No", "No");
		Btn(dialog.transform, "OK", "Ok");
		Img(dialog.transform, "Icon");
	}

	static void BuildInputDialog(DUIInputDialog dialog)
	{
		Label(dialog.transform, "Input", "");
		Btn(dialog.transform, "OK", "Ok");
	}

	// ---- the play canvas: the in-run screen, pause and continue menus ----

	static GameObject BuildPlayCanvas()
	{
		// This canvas has only a Canvas component, without the scaler, raycaster or image the UI
		// root gets.
		GameObject go = UI("PlayCanvas", null, typeof(Canvas));
		Rect(go.transform).sizeDelta = new Vector2(720, 1280);
		Transform pc = go.transform;

		// The in-run screen is chained, so it has no back button.
		Transform ps = Panel<PlayScreen>(pc, "PlayScreen", Kind.Chained).transform;
		Label(ps, "gem_text", "0");
		Label(ps, "distance_text", "0");
		Label(ps, "score_text", "0");
		Label(ps, "combo_text", "0");
		Label(ps, "lifes_text", "0");
		Label(ps, "armor_text", "0");
		ProgressBar(ps, "combo_dUIProgressBar");
		// A DUIComponent with an Image, named "pause_dUIComponent".
		UI<DUIComponent>("pause_dUIComponent", ps, typeof(Image));

		Transform pause = Panel<PauseMenu>(pc, "PauseMenu", Kind.Chained).transform;
		Label(pause, "score_text", "0");
		Btn(pause, "restart_button", "Restart");
		Btn(pause, "resume_button", "Resume");
		Btn(pause, "setting_button", "Settings");
		Toggle(pause, "muteMusic_dUIToggle", "Music");
		Toggle(pause, "muteEffects_dUIToggle", "Effects");
		Btn(pause, "homeMenu_button", "Home");
		// Made through UI<T>, not Panel, so it has no Image and keeps the 600x80 size. It still
		// holds three objective bars.
		ObjectiveBars(UI<PauseObjectivesMenu>("Objectives", pause).transform);

		Transform cont = Panel<ContinueMenu>(pc, "ContinueMenu").transform;
		// The continue button's price text is a child of the button itself.
		Label(Btn(cont, "buyHeart_button", "Continue").transform, "price_text", "0");
		Btn(cont, "watchAddButton_button", "Watch ad");
		Btn(cont, "skip_button", "Skip");
		Btn(cont, "buyGems_button", "Get gems");
		return go;
	}
}

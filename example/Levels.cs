// The host's part: the build list, each level built in code from the game's real classes with the values
// an inspector would hold, the prefabs that Resources serves, and blank placeholder art and sound.
using System.Reflection;
using UnityEngine;

public static class Levels
{
	// The items that the levels hold; each gets its inventory picture "Weapons/img/NAME".
	static readonly string[] items = { "fist", "kukri", "gecko", "pPistol", "flame1", "ball", "9mm", "gas", "stimpack", "gas1", "tyron", "mineBolt", "mineBulldog", "mineHedgehog", "mineTrapWire", "mineBD" };
	static readonly string[] weapons = { "fist", "kukri", "gecko", "pPistol", "flame1" };
	static readonly string[] mines = { "mineBolt", "mineBulldog", "mineHedgehog", "mineTrapWire", "mineBD" };
	static readonly string[] sounds = { "Weapons/blow", "Weapons/cut", "Weapons/saw", "Weapons/pistol", "Weapons/rifle", "Weapons/bow", "Weapons/flame", "Weapons/miss", "Weapons/bullet_miss", "Weapons/osechka", "Weapons/spring", "Weapons/trap", "Weapons/fart", "Weapons/explosio", "Weapons/reload1", "potion", "Bodies/brain" };

	static Transform balloon;

	/// Registers the build list and the assets, as the Unity project's build settings and Resources do.
	public static void Register()
	{
		// Level 0 is the plain menu and level 5 the intro menu. Indexes 3 and 4 get no level. Each
		// builder runs only when its level loads, so it rebuilds the whole scene from nothing
		// every time.
		Player.AddLevel(0, "start_location", () => Menu(false));
		// The day field, whose portal leads to swamp and asks for gas1 (the helmet). The swamp
		// line below is the night field, whose portal leads back to water_tower and passes an
		// empty requiredItem.
		Player.AddLevel(1, "water_tower", () => Field(true, "swamp", "gas1"));
		Player.AddLevel(2, "swamp", () => Field(false, "water_tower", ""));
		Player.AddLevel(5, "intro", () => Menu(true));

		// Each item's picture is a 1×1 blank texture registered under, and named with, its full
		// path, so `Resources.Load("Weapons/img/kukri")` finds a texture named the same.
		foreach (string item in items) Player.AddAsset("Weapons/img/" + item, Blank("Weapons/img/" + item));
		foreach (string sound in sounds) Player.AddAsset(sound, new AudioClip { name = sound });

		// Keeps the prefab's transform in the static field, so the Hero and AI scripts that Field
		// and Enemy build later can be handed it. This line must run before any level is built.
		balloon = Player.AddPrefab("Balloon", () => { var g = new GameObject("Balloon"); Add<GUI_Balloon>(g); return g; }).transform;
		Player.AddPrefab("Loot", () =>
		{
			// A thin 1.6×0.05×1.6 solid box collider with a brown renderer. It is tagged Respawn,
			// as the crate and the mine prefabs are.
			var g = Thing("Loot", Vector3.zero, new Vector3(1.6f, 0.05f, 1.6f), false, new Color(0.5f, 0.4f, 0.2f));
			g.tag = "Respawn";
			return g;
		});
		Player.AddPrefab("Brain3D", () =>
		{
			var g = Thing("Brain3D", Vector3.zero, Vector3.one * 0.15f, false, Color.red);
			g.AddComponent<Rigidbody>();
			return g;
		});
		// Each `foreach` iteration has its own `name` variable, so every factory lambda builds the
		// prefab of its own name rather than the last one. These prefabs have zero size, so they
		// get a red renderer but no collider.
		foreach (string name in new[] { "BloodSplat", "Brain" })
			Player.AddPrefab(name, () => { var g = Thing(name, Vector3.zero, Vector3.zero, false, Color.red); Add<DeleteMe>(g); return g; });
		foreach (string name in new[] { "BrainProjector", "BloodProjector" })
			Player.AddPrefab(name, () => { var g = new GameObject(name); g.AddComponent<Projector>(); Add<BloodP>(g); return g; });
		foreach (string weapon in weapons)
			Player.AddPrefab("Weapons/" + weapon, () =>
			{
				var g = Thing(weapon, Vector3.zero, Vector3.zero, false, Color.gray);
				// Only the flame thrower gets extra parts. A `nozzle` child sits 0.6 ahead along
				// local z, with a tiny particle emitter (size 0.00125 to 0.005, one particle per
				// emission, drifting forward at 0.1) and an `Extinguish` script.
				if (weapon == "flame1")
				{
					var nozzle = Child(g, "nozzle", new Vector3(0, 0, 0.6f));
					var e = nozzle.AddComponent<ParticleEmitter>();
					e.minSize = 0.00125f; e.maxSize = 0.005f; e.minEmission = 1; e.maxEmission = 1; e.localVelocity = new Vector3(0, 0, 0.1f);
					Add<Extinguish>(nozzle);
				}
				return g;
			});
		foreach (string mine in mines)
			Player.AddPrefab("Weapons/" + mine, () =>
			{
				// Mines are 0.3×0.1×0.3 solid boxes tagged Respawn, carrying both `Equip` and
				// `Trap`.
				var g = Thing(mine, Vector3.zero, new Vector3(0.3f, 0.1f, 0.3f), false, Color.yellow);
				g.tag = "Respawn";
				Add<Equip>(g);
				Add<Trap>(g);
				return g;
			});
		// Effect prefabs: an emitter drifting up at 1 unit per second on local y, plus
		// `stopParticle`, with no renderer or collider.
		foreach (string name in new[] { "explosion", "smokeSaw", "smoke_pistol", "smoke_rifle" })
			Player.AddPrefab("Weapons/" + name, () =>
			{
				var g = new GameObject(name);
				var e = g.AddComponent<ParticleEmitter>();
				e.localVelocity = new Vector3(0, 1, 0);
				Add<stopParticle>(g);
				return g;
			});
		// The armor and helmet prefabs reuse the item names tyron and gas1, under the `Armor/` and
		// `Helmets/` paths instead of `Weapons/`.
		Player.AddPrefab("Armor/tyron", () => Thing("tyron", Vector3.zero, Vector3.zero, false, Color.blue));
		Player.AddPrefab("Helmets/gas1", () => Thing("gas1", Vector3.zero, Vector3.zero, false, Color.green));
	}

	/// The start menu (0) and the intro (5): the GUI, the battle engine, a camera and the terrain.
	static void Menu(bool intro)
	{
		// With a null map camera, `GUI_Stat.cam` stays null on menu levels.
		Common(null);
		var cam = new GameObject("Main Camera") { tag = "MainCamera" };
		cam.AddComponent<Camera>();
		// The menu camera sits 5 up and 10 back with no rotation, so it looks along +z. Only the
		// intro adds a script that moves it.
		cam.transform.position = new Vector3(0, 5, -10);
		if (intro) Add<intro_camera>(cam);
	}

	/// water_tower (day) and swamp (night): the hero, two hostiles, a friend, loot, a door, a wall, a
	/// portal, lights, water and the props for the scene effects.
	static void Field(bool day, string destination, string requiredItem)
	{
		// The map camera hangs 60 units above (10, 4) and is pitched 90° to look straight down.
		// Its `Camera` component is what `Common` stores as `GUI_Stat.cam`.
		var map = new GameObject("MapCamera");
		map.AddComponent<Camera>();
		map.transform.position = new Vector3(10, 60, 4);
		map.transform.rotation = Quaternion.Euler(90, 0, 0);
		Common(map.GetComponent<Camera>());

		var cam = new GameObject("Main Camera") { tag = "MainCamera" };
		cam.AddComponent<Camera>();
		// The main camera is only tilted 50° down here; `MouseOrbit` is the script that places it
		// around its target.
		cam.transform.rotation = Quaternion.Euler(50, 0, 0);
		Add<MouseOrbit>(cam);
		new GameObject("InvCamera").AddComponent<Camera>();
		// Only the day level gets the `_SUN` light, at intensity 0.8. The `_FLASH` light and the
		// blinking lamp are built in both fields.
		if (day) Lamp("_SUN", new Vector3(0, 30, 0)).intensity = 0.8f;
		Lamp("_FLASH", new Vector3(0, 10, 0));
		var lamp = Lamp("Lamp", new Vector3(-2, 3, -4));
		lamp.tag = "Lamp";
		Add<LightBlinking>(lamp.gameObject);
		Add<Water>(Thing("Daylight Water", new Vector3(20, -0.1f, -20), Vector3.zero, false, new Color(0.2f, 0.4f, 0.6f)));
		Thing("brain3D", new Vector3(0, 3, 2), Vector3.zero, false, Color.white);
		// The ground box is centred at y = -0.5 with a height of 1, so its top face is at y = 0,
		// where the creatures stand.
		Thing("Ground", new Vector3(0, -0.5f, 0), new Vector3(100, 1, 100), false, null);

		// The hero is clan 0, level 0, holding a fist with an empty inventory; the last argument
		// sets `Equip.hero`.
		var hero = Creature("Hero", Vector3.zero, 0, 0, 0, "fist", new string[0], true);
		var heroScript = Add<Hero>(hero);
		heroScript.Balloon = balloon;
		// The 3×3×0.4 box has its centre raised 0.3, so it spans y 0.1 to 0.5 around the hero. It
		// is parented to the hero (both start at the origin), given a kinematic rigidbody so it
		// moves with its parent, and put on Unity's built-in layer 2, Ignore Raycast, for
		// `HideWall`.
		var detector = Thing("wall_detector", Vector3.zero, new Vector3(3, 0.4f, 3), false, null);
		detector.GetComponent<BoxCollider>().center = new Vector3(0, 0.3f, 0);
		detector.transform.parent = hero.transform;
		detector.AddComponent<Rigidbody>().isKinematic = true;
		detector.layer = 2;
		Add<HideWall>(detector);
		// The ring sits 3 above the hero and is pitched 90° so its projector points down onto the
		// ground.
		var ring = Child(hero, "AP_Range", new Vector3(0, 3, 0));
		ring.transform.rotation = Quaternion.Euler(90, 0, 0);
		ring.AddComponent<Projector>();
		Add<AP_Range>(ring);

		// Both enemies face 180°, back toward the origin where the hero starts. Loot strings are
		// `"item,count"`. The last argument becomes `Equip.holder`: 0 for the raider, 2 for the
		// shooter.
		Enemy("Raider", new Vector3(0, 0, 20), 180, "kukri", new[] { "kukri,1", "stimpack,1" }, 0);
		Enemy("Shooter", new Vector3(-12, 0, 18), 180, "gecko", new[] { "gecko,1", "9mm,12" }, 2);
		// The friend shares the hero's clan 0 at level 1. Its AI is a satellite with an `areal` of
		// 3, where enemies get 4.
		var friend = Creature("Vasya", new Vector3(1, 0, -3), 0, 0, 1, "fist", new string[0], false);
		var ai = Add<AI>(friend);
		ai.Balloon = balloon;
		ai.satellite = true;
		ai.areal = 3;

		// The crate's box collider is 1×1×1 at y = 0.5, so it rests on the ground. Its scale is
		// then widened to 1.2 on x and z. Its inventory uses the same `"item,count"` form as
		// creature loot.
		var crate = Thing("Crate", new Vector3(4, 0.5f, 3), Vector3.one, false, new Color(0.6f, 0.5f, 0.3f));
		crate.transform.localScale = new Vector3(1.2f, 1, 1.2f);
		crate.tag = "Respawn";
		Add<Equip>(crate).inv = new[] { "ball,24", "stimpack,2", "pPistol,1", "flame1,1", "gas,30", "mineBolt,1", "mineBulldog,1", "mineHedgehog,1", "gas1,1", "tyron,5" };

		// The wall is a trigger box tagged `Nopasaran`; its collider does not block movement by
		// itself.
		Thing("Wall", new Vector3(-4, 1.5f, 3), new Vector3(0.3f, 3, 4), true, new Color(0.7f, 0.7f, 0.7f)).tag = "Nopasaran";
		// The door is a 2×2×1 trigger. Its hinge child is placed at local x = -1, the door's left
		// edge, after parenting, so the parent setter's kept world position is overwritten.
		var door = Thing("Door", new Vector3(0, 1, 8), new Vector3(2, 2, 1), true, null);
		door.tag = "Door";
		var hinge = Thing("hinge", Vector3.zero, Vector3.zero, false, new Color(0.4f, 0.3f, 0.2f));
		hinge.transform.parent = door.transform;
		hinge.transform.localPosition = new Vector3(-1, 0, 0);
		var doorScript = Add<Door>(door);
		doorScript.hinge = hinge.transform;
		// The portal is a 2×2×2 cyan trigger. Its destination and required item come from the
		// level's registration line.
		var portal = Add<Portal>(Thing("Portal", new Vector3(8, 1, -6), new Vector3(2, 2, 2), true, Color.cyan));
		portal.destination = destination;
		portal.requiredItem = requiredItem;

		Add<Float>(Thing("Buoy", new Vector3(20, 0, -18), Vector3.zero, false, Color.red));
		var scarecrow = Add<BodyRotate>(Thing("Scarecrow", new Vector3(-6, 0, -6), Vector3.zero, false, Color.yellow));
		scarecrow.amplitude = 10;
		Add<RndRotate>(Thing("Windmill", new Vector3(-8, 3, -8), Vector3.zero, false, Color.white));
		Add<LookAtCamera>(Thing("Sign", new Vector3(3, 1, -3), Vector3.zero, false, Color.white));
		var fire = new GameObject("Campfire");
		fire.transform.position = new Vector3(-3, 0, -6);
		// The campfire's own emitter is created here and is the only entry in
		// `SimulateParticles.emitters`, with a 2-second warm-up.
		var sim = Add<SimulateParticles>(fire);
		sim.warmupTime = 2;
		sim.emitters = new[] { fire.AddComponent<ParticleEmitter>() };
		var dog = Thing("Dog", new Vector3(5, 0, -5), Vector3.zero, false, Color.gray);
		// The dog's animation clip is named `_sniff`, and `clipSpeed` is set to half speed.
		dog.AddComponent<Animation>().clip = new AnimationClip { name = "_sniff" };
		Add<clipSpeed>(dog).speed = 0.5f;
		var marker = Thing("Marker3D", new Vector3(0, 0, -4), Vector3.zero, false, Color.green);
		marker.AddComponent<Animation>();
		// The marker's old cursor script is given a `_spin` idle clip at speed 2, and an
		// `Animation` component to play it on.
		var old = Add<zzz_Old___GUI_Cursor>(marker);
		old.a_Idle = new AnimationClip { name = "_spin" };
		old.a_IdleSpeed = 2;
	}

	/// What every level has: the GUI with its tables, the battle engine, the saved settings and the terrain.
	static void Common(Camera map)
	{
		// The HGUI object holds every GUI and table script of the level, and `Common` runs first
		// in both builders. Because the level builds with the engine's building flag set, none of
		// these scripts awakes until the builder returns, so fields set after `Add` are already in
		// place at `Awake`.
		var hgui = new GameObject("HGUI");
		var gui = Add<GUI_Stat>(hgui);
		gui.cam = map;
		gui.tex = null; // left empty in the inspector: makeMiniMap makes it
		// The path-line material uses the `Particles/Additive` shader and is named for lookups by
		// name.
		Add<GUI_Hint>(hgui).lrmat = new Material(Shader.Find("Particles/Additive")) { name = "path line" };
		Add<GUI_Cursor>(hgui).displayCursor = true;
		Add<Transition>(hgui);
		Add<Fade>(hgui);
		Add<Saver>(hgui);
		Add<ItemStat>(hgui);
		Add<WeaponStat>(hgui);
		Add<ArmorStat>(hgui);
		Add<TrapStat>(hgui);
		Add<Story>(hgui);
		Add<Battle>(new GameObject("BATTLE"));
		Add<LightSettings>(new GameObject("Light Settings"));
		// The terrain gets an empty `TerrainData` named `terrain`, and `myGrass` on the same
		// object at grass speed 0.5.
		var terrain = new GameObject("Terrain").AddComponent<Terrain>();
		terrain.terrainData = new TerrainData { name = "terrain" };
		Add<myGrass>(terrain.gameObject).grassSpeed = 0.5f;
	}

	/// <summary>
	/// Enemies are clan 1, level 1, not heroes. `holder` is written onto the `Equip` that
	/// `Creature` already added, and the AI gets the shared balloon.
	/// </summary>
	static GameObject Enemy(string name, Vector3 at, float yAngle, string weapon, string[] loot, int holder)
	{
		var g = Creature(name, at, yAngle, 1, 1, weapon, loot, false);
		g.GetComponent<Equip>().holder = holder;
		var ai = Add<AI>(g);
		ai.Balloon = balloon;
		ai.areal = 4;
		return g;
	}

	/// A body: clan, kit, agent, animation, ragdoll limbs with the kit's mounts, a mesh and a character controller.
	static GameObject Creature(string name, Vector3 at, float yAngle, int clan, int lvl, string weapon, string[] loot, bool hero)
	{
		// Creatures are tagged `Creature` and put on layer 30, at the given spot and turned
		// `yAngle` about y.
		var g = new GameObject(name) { tag = "Creature", layer = 30 };
		g.transform.position = at;
		g.transform.rotation = Quaternion.Euler(0, yAngle, 0);
		var c = Add<Clan>(g);
		c.clan = clan;
		c.lvl = lvl;
		g.AddComponent<NavMeshAgent>();
		g.AddComponent<Animation>().clip = new AnimationClip { name = "_idle" };
		Add<Ragdoll2>(g);
		var capsule = g.AddComponent<CharacterController>();
		capsule.center = new Vector3(0, 1, 0);
		capsule.radius = 0.3f;
		Add<DoorAgent>(g);
		// `Rost` is the visible body: a renderer with a white Diffuse material named after the
		// creature plus `_skin`.
		Child(g, "Rost", Vector3.zero).AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Diffuse")) { name = name + "_skin", color = Color.white };
		var bip = Child(g, "Bip01", Vector3.zero);
		var equip = Add<Equip>(g);
		equip.hero = hero;
		equip.currentWeapon = weapon;
		equip.inv = loot;
		// The chest limb carries armor and the head limb the helmet. The Spine3 limb gets a
		// rigidbody and collider but no mount. The hand and upper arms are plain children with no
		// physics.
		equip.mountArmor = Limb(bip, "Bip01 Spine2", new Vector3(0, 1.3f, 0));
		Limb(bip, "Bip002 Spine3", new Vector3(0, 1.0f, 0));
		equip.mountHelmet = Limb(bip, "Bip01 Head", new Vector3(0, 1.7f, 0));
		equip.mount = Child(bip, "Bip01 R Hand", new Vector3(0.35f, 1.0f, 0.1f)).transform;
		equip.mountArmorL = Child(bip, "Bip01 L UpperArm", new Vector3(-0.25f, 1.4f, 0)).transform;
		equip.mountArmorR = Child(bip, "Bip01 R UpperArm", new Vector3(0.25f, 1.4f, 0)).transform;
		return g;
	}

	/// <summary>
	/// A ragdoll piece: a child with a rigidbody and a 0.25 cube collider, returned as a transform
	/// so it can serve as a mount.
	/// </summary>
	static Transform Limb(GameObject parent, string name, Vector3 at)
	{
		var g = Child(parent, name, at);
		g.AddComponent<Rigidbody>();
		g.AddComponent<BoxCollider>().size = Vector3.one * 0.25f;
		return g.transform;
	}

	/// <summary>
	/// The local position and rotation are set after parenting, so they are measured from the
	/// parent whatever its world pose.
	/// </summary>
	static GameObject Child(GameObject parent, string name, Vector3 localPosition)
	{
		var g = new GameObject(name);
		g.transform.parent = parent.transform;
		g.transform.localPosition = localPosition;
		g.transform.localRotation = Quaternion.identity;
		return g;
	}

	/// <summary>
	/// Returns the `Light`, so callers set intensity or tag; a tag set on the component goes to its
	/// GameObject.
	/// </summary>
	static Light Lamp(string name, Vector3 at)
	{
		var g = new GameObject(name);
		g.transform.position = at;
		return g.AddComponent<Light>();
	}

	/// An object at a place: a box collider of the given size (none when zero) and a renderer of the colour.
	static GameObject Thing(string name, Vector3 at, Vector3 size, bool trigger, Color? color)
	{
		var g = new GameObject(name);
		g.transform.position = at;
		// A zero size means no collider at all, not a zero-size one, and a null colour means no
		// renderer. For example, `Ground` has a collider and no renderer, and `Sign` has a
		// renderer and no collider.
		if (size != Vector3.zero)
		{
			var box = g.AddComponent<BoxCollider>();
			box.size = size;
			box.isTrigger = trigger;
		}
		if (color != null)
			g.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Diffuse")) { name = name, color = color.Value };
		return g;
	}

	/// <summary>
	/// Placeholder art: a 1×1 texture carrying the given name.
	/// </summary>
	static Texture2D Blank(string name) => new Texture2D(1, 1) { name = name };

	/// Adds a script and gives its empty art and sound fields blank placeholders named after the field.
	static T Add<T>(GameObject g) where T : Component
	{
		// This covers public instance fields, inherited ones included. A field already set, by an
		// initializer or the engine's defaults, is kept; only null `Texture2D` and `AudioClip`
		// fields get a placeholder named after the field.
		T c = g.AddComponent<T>();
		foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			if (f.GetValue(c) != null) continue;
			if (f.FieldType == typeof(Texture2D)) f.SetValue(c, Blank(f.Name));
			else if (f.FieldType == typeof(AudioClip)) f.SetValue(c, new AudioClip { name = f.Name });
		}
		return c;
	}
}

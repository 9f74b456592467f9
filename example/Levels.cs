/*
 * Builds levels 0, 2 and 3 in code. Root makes each top-level object inactive and adds it to
 * _roots. The builder then sets fields and adds children while everything is still off. Activate
 * switches all recorded roots on at the end, so every builder must finish with it. Each builder
 * first calls TestScenes, so every level has the Back, Next and TestConfig buttons. Animal1 and
 * Animal2 assemble the two kinds of animal, SetStats fills their stats, and MiniMap builds the
 * minimap tree.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Velnotia.SimEngine;

/// <summary>
/// The scenes, composed in code as the editor's scene files would hold them: objects are made
/// inactive, their inspector fields set, then activated, so Awake sees the fields in place.
/// </summary>
public static class Levels
{
	/// <summary>
	/// Roots made since the last Activate; the list is static and shared by all builders.
	/// </summary>
	static List<GameObject> _roots = new List<GameObject>();

	/// <summary>Registers the level builders with the host.</summary>
	public static void Register(string configUrl)
	{
		// Host.Levels holds parameterless Actions, so level 0's builder is a closure over
		// configUrl. Index 1 gets no builder here, so loading it leaves only the objects kept by
		// DontDestroyOnLoad.
		Host.Levels[0] = () => Build0(configUrl);
		Host.Levels[2] = Build2;
		Host.Levels[3] = Build3;
	}

	public static void Build0(string configUrl)
	{
		TestScenes();
		DonwloadSingleton download = Root("Download").AddComponent<DonwloadSingleton>();
		// A null URL leaves the component's own configUrl as it is.
		if (configUrl != null) download.configUrl = configUrl;
		Root("Starter").AddComponent<Starter>();
		Activate();
	}

	/// <summary>First generation: PlayerControllerTest and AnimalAi.</summary>
	public static void Build2()
	{
		TestScenes();
		GameObject tree = Host.Prefab("Tree");
		GameObject terrainObject = Root("Terrain");
		Terrain terrain = terrainObject.AddComponent<Terrain>();
		terrain.terrainData = new TerrainData { size = new Vector3(200f, 0f, 200f) };
		RandomSpawner spawner = terrainObject.AddComponent<RandomSpawner>();
		spawner.terrain = terrain;
		spawner.spawnPrefabs = new[] { tree };
		spawner.itemCount = 20;
		spawner.spawnHeight = 0f;

		// Arguments after the position are attack, max health, walk, run, turn, sense, hit
		// distance and hit angle; for example, the player gets 25 attack, 100 health, walk 2 and
		// hit angle 45.
		AnimalBehaviorTest player = Animal1("Player", new Vector3(0f, 0f, 0f), 25, 100, 2f, 6f, 3f, 10f, 3f, 45f);
		// The rabbit gets an AnimalAi on top of Animal1's AnimalBehaviorTest, and isScared is set
		// before activation.
		AnimalAi rabbit = Animal1("Rabbit", new Vector3(-10f, 0f, 5f), 0, 30, 1.5f, 7f, 3f, 8f, 1f, 45f).gameObject.AddComponent<AnimalAi>();
		rabbit.isScared = true;
		Animal1("Lion", new Vector3(0f, 0f, 25f), 10, 100, 2f, 5f, 3f, 15f, 2.5f, 60f).gameObject.AddComponent<AnimalAi>();

		SmoothFollow follow = Root("Camera").AddComponent<SmoothFollow>();
		MapCanvasController map = MiniMap();

		GameObject hud = Root("HUD");
		PlayerControllerTest pct = hud.AddComponent<PlayerControllerTest>();
		pct.target = player;
		pct.cameraFollow = follow;
		pct.miniMap = map;
		// These children are not recorded in _roots; they go live when hud is activated.
		pct.PlayerHealthBar = Child("HealthBar", hud).AddComponent<Image>();
		pct.PlayerHealthLabel = Label("HealthLabel", hud, "");
		pct.canAttackLabel = Label("CanAttack", hud, "Can attack!");
		pct.playerControllerScreen = Child("GameOver", hud);
		Label("GameOverLabel", pct.playerControllerScreen, "Game over");
		// The panel is off itself, so it stays hidden after hud activates, and Host.Find skips its
		// label.
		pct.playerControllerScreen.SetActive(false);
		Button("Attack", hud, pct.AttackBtnAction);
		Button("Restart", hud, pct.RestartGame);
		Button("Menu", hud, pct.LoadMenu);
		Activate();
	}

	/// <summary>Velnotia.SimEngine: animals assembled by AnimalBuilder.</summary>
	public static void Build3()
	{
		TestScenes();
		GameObject ui = Root("UI");
		UIController uiController = ui.AddComponent<UIController>();
		uiController.xpBar = Child("XpBar", ui).AddComponent<Image>();
		uiController.levelLabel = Label("Level", ui, "");

		GameObject player = Root("Player");
		player.AddComponent<PlayerMarker>();
		PlayerStats stats = player.AddComponent<PlayerStats>();
		// SetStats accepts PlayerStats, so PlayerStats is a Stats.
		SetStats(stats, 20, 100, 2f, 5f, 3f, 10f, 3.5f, 45f);
		Serialize(stats, "_senseDistance", 10f);
		Animal2(player).IsPlayerContolled = true;

		GameObject tiger = Root("Tiger");
		tiger.transform.position = new Vector3(0f, 0f, 15f);
		SetStats(tiger.AddComponent<Stats>(), 10, 80, 2f, 4f, 3f, 10f, 3.5f, 60f);
		Animal2(tiger).IsAi = true;

		MiniMap().playerTransform = player.transform;
		Activate();
	}

	/// <summary>Sets a private [SerializeField] field, as the editor's inspector does.</summary>
	public static void Serialize(object target, string field, object value)
	{
		// GetField without DeclaredOnly still does not return private fields inherited from base
		// classes, so the field must be declared on the runtime type itself. A name it cannot find
		// gives null, and SetValue then throws.
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
	}

	static AnimalBehaviorTest Animal1(string name, Vector3 position, int attack, int maxHealth, float walk, float run, float turn, float sense, float hitDistance, float hitAngle)
	{
		GameObject animal = Root(name);
		animal.transform.position = position;
		SetStats(animal.AddComponent<Stats>(), attack, maxHealth, walk, run, turn, sense, hitDistance, hitAngle);
		animal.AddComponent<AnimalMotor>();
		AnimalBehaviorTest behavior = animal.AddComponent<AnimalBehaviorTest>();
		// MapMarker looks up the MapCanvasController in Start, so a level with non-player animals
		// needs a minimap. The player itself gets no marker.
		if (name != "Player") animal.AddComponent<MapMarker>().markerSprite = new Sprite();
		return behavior;
	}

	static AnimalBuilder Animal2(GameObject animal)
	{
		// NameToLayer gives "Animals" its own layer index, so layer-mask lookups can find the
		// animal.
		animal.layer = LayerMask.NameToLayer("Animals");
		animal.AddComponent<AnimalMotor>();
		AnimalBuilder builder = animal.AddComponent<AnimalBuilder>();
		builder.mapMarker = new Sprite();
		return builder;
	}

	static void SetStats(Stats stats, int attack, int maxHealth, float walk, float run, float turn, float sense, float hitDistance, float hitAngle)
	{
		stats.attack = attack;
		stats.maxHealth = maxHealth;
		stats.walkSpeed = walk;
		stats.runSpeed = run;
		stats.turnSpeed = turn;
		stats.senseDistance = sense;
		stats.hitDistance = hitDistance;
		stats.hitAngle = hitAngle;
	}

	/// <summary>
	/// This runs at the start of every builder, so each level carries the scene-switching buttons.
	/// </summary>
	static void TestScenes()
	{
		GameObject root = Root("TestScenes");
		TestScenes scenes = root.AddComponent<TestScenes>();
		Button("Back", root, scenes.back);
		Button("Next", root, scenes.next);
		Button("TestConfig", root, scenes.testConfig);
	}

	static MapCanvasController MiniMap()
	{
		GameObject root = Root("MiniMap");
		MapCanvasController map = root.AddComponent<MapCanvasController>();
		map.innerMap = Child("InnerMap", root).AddComponent<InnerMap>();
		map.innerMap.InnerMapRect.sizeDelta = new Vector2(200f, 150f);
		GameObject arrow = Child("Arrow", root);
		arrow.AddComponent<Image>();
		map.mapArrow = arrow.AddComponent<MapArrow>();
		map.markerGroup = Child("Markers", root).AddComponent<MarkerGroup>();
		return map;
	}

	/// <summary>
	/// The object starts inactive, so none of its components wake until Activate runs.
	/// </summary>
	static GameObject Root(string name)
	{
		GameObject g = new GameObject(name);
		g.SetActive(false);
		_roots.Add(g);
		return g;
	}

	/// <summary>
	/// With worldPositionStays false, the child keeps its local transform under the parent. The
	/// child itself is active and follows the parent's state.
	/// </summary>
	static GameObject Child(string name, GameObject parent)
	{
		GameObject g = new GameObject(name);
		g.transform.SetParent(parent.transform, false);
		return g;
	}

	static Text Label(string name, GameObject parent, string text)
	{
		Text label = Child(name, parent).AddComponent<Text>();
		label.text = text;
		return label;
	}

	static void Button(string name, GameObject parent, UnityEngine.Events.UnityAction onClick)
	{
		Child(name, parent).AddComponent<Button>().onClick.AddListener(onClick);
	}

	/// <summary>
	/// Roots are switched on in the order they were made. Clearing the list afterwards means the
	/// next builder starts with an empty list.
	/// </summary>
	static void Activate()
	{
		foreach (GameObject root in _roots) root.SetActive(true);
		_roots.Clear();
	}
}

using System;
using System.IO;
using System.Reflection;
using CnControls;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A new run of the player for each test: an empty world, no saved data, a fixed random seed and
/// the console captured.
/// </summary>
public abstract class World : IDisposable
{
	protected const float Frame = 1f / 30f;
	readonly StringWriter _log = new StringWriter();
	readonly TextWriter _console = Console.Out;

	protected World()
	{
		Host.Reset();
		PlayerPrefs.DeleteAll();
		UnityEngine.Random.InitState(1);
		foreach (var (f, v) in new (string, object)[] { ("firstRun", true), ("isInited", false), ("interstitial", null) })
			typeof(AdsManager).GetField(f, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, v);
		ServerDataController.AdsAreOn = false;
		CnInputManager.SetAxis("Vertical", 0f);
		CnInputManager.SetAxis("Horizontal", 0f);
		Levels.Register(null);
		Console.SetOut(_log);
	}

	/// <summary>What Debug.Log and the stand-ins printed so far.</summary>
	protected string Log { get { return _log.ToString(); } }

	protected static void Wait(float seconds)
	{
		for (int i = (int)Math.Round(seconds / Frame); i > 0; i--) Host.Step(Frame);
	}

	protected static T Find<T>(string name) where T : Component
	{
		foreach (T c in Host.Find<T>()) if (c.name == name) return c;
		return null;
	}

	protected static string State(Component c) { return c.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).name; }

	protected static void Click(string button) { Find<UnityEngine.UI.Button>(button).onClick.Invoke(); }

	/// <summary>Presses Space for one frame.</summary>
	protected static void Bite() { Input.Press("space"); Wait(Frame); Input.Release("space"); }

	/// <summary>A file:// URL of a config holding json.</summary>
	protected static string Config(string json)
	{
		string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");
		File.WriteAllText(path, json);
		return "file://" + path;
	}

	/// <summary>T on a new object, set up while inactive, then activated (Awake runs).</summary>
	protected static T Make<T>(Action<T> setup) where T : Component
	{
		GameObject g = new GameObject(typeof(T).Name);
		g.SetActive(false);
		T c = g.AddComponent<T>();
		setup(c);
		g.SetActive(true);
		return c;
	}

	protected static RpgSystem Rpg(string id)
	{
		return Make<RpgSystem>(r => { r.xpPerLevel = new[] { 100, 200, 300 }; if (id != null) r.GetComponent<ObjectId>().Id = id; });
	}

	protected static Velnotia.SimEngine.LiveSystem Live(int max)
	{
		return Make<Velnotia.SimEngine.LiveSystem>(l => l.GetComponent<Velnotia.SimEngine.Stats>().maxHealth = max);
	}

	public void Dispose()
	{
		Console.SetOut(_console);
	}
}

// Stand-in for the rest of the UnityEngine namespace that the scripts call: Time, Debug, PlayerPrefs,
// JsonUtility, Input, Physics, LayerMask, colliders, Terrain, Sprite, Application, WWW and Animator.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text.Json;

namespace UnityEngine
{
	public static class Time
	{
		public static float time;
		public static float deltaTime;
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine("ERROR: " + message); }
	}

	/// <summary>Kept in memory for the run.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, object> _values = new Dictionary<string, object>();

		public static int GetInt(string key, int defaultValue = 0) { object v; return _values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0f) { object v; return _values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { object v; return _values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
		public static void SetInt(string key, int value) { _values[key] = value; }
		public static void SetFloat(string key, float value) { _values[key] = value; }
		public static void SetString(string key, string value) { _values[key] = value; }
		public static bool HasKey(string key) { return _values.ContainsKey(key); }
		public static void DeleteAll() { _values.Clear(); }
	}

	public static class JsonUtility
	{
		public static T FromJson<T>(string json)
		{
			return JsonSerializer.Deserialize<T>(json, new JsonSerializerOptions { IncludeFields = true });
		}
	}

	public enum KeyCode { Space }

	/// <summary>Fed by the host: SetAxis, Press and Release; a press reads as GetKeyDown for one frame.</summary>
	public static class Input
	{
		static Dictionary<string, float> _axes = new Dictionary<string, float>();
		static HashSet<string> _held = new HashSet<string>(), _down = new HashSet<string>();

		public static float GetAxis(string axisName) { float v; return _axes.TryGetValue(axisName, out v) ? v : 0f; }
		public static bool GetKey(string name) { return _held.Contains(name); }
		public static bool GetKey(KeyCode key) { return GetKey(key.ToString().ToLowerInvariant()); }
		public static bool GetKeyDown(string name) { return _down.Contains(name); }
		public static bool GetKeyDown(KeyCode key) { return GetKeyDown(key.ToString().ToLowerInvariant()); }

		public static void SetAxis(string axisName, float value) { _axes[axisName] = value; }
		public static void Press(string name) { if (_held.Add(name)) _down.Add(name); }
		public static void Release(string name) { _held.Remove(name); }
		internal static void endFrame() { _down.Clear(); }
		internal static void clear() { _axes.Clear(); _held.Clear(); _down.Clear(); }
	}

	public struct LayerMask
	{
		static List<string> _names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };
		int _mask;

		public static implicit operator int(LayerMask m) { return m._mask; }
		public static implicit operator LayerMask(int m) { return new LayerMask { _mask = m }; }

		/// <summary>Stands in for the project's layer settings: a new name takes the next user layer, from 8.</summary>
		public static int NameToLayer(string layerName)
		{
			if (!_names.Contains(layerName)) _names.Add(layerName);
			return _names.IndexOf(layerName);
		}

		public static int GetMask(params string[] layerNames)
		{
			int mask = 0;
			foreach (string n in layerNames) mask |= 1 << NameToLayer(n);
			return mask;
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class CharacterController : Collider
	{
		/// <summary>Moves on x/z at speed units per second; a disabled controller does not move.</summary>
		public bool SimpleMove(Vector3 speed)
		{
			if (!enabled) return false;
			transform.position = transform.position + new Vector3(speed.x, 0f, speed.z) * Time.deltaTime;
			return true;
		}
	}

	public static class Physics
	{
		/// <summary>Enabled colliders on active objects whose position lies within radius, on the mask's layers.</summary>
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = -1)
		{
			List<Collider> hits = new List<Collider>();
			foreach (Collider c in Host.Find<Collider>())
			{
				if (c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0 && Vector3.Distance(position, c.transform.position) <= radius) hits.Add(c);
			}
			return hits.ToArray();
		}
	}

	public class TerrainData : Object
	{
		public Vector3 size;
	}

	public class Terrain : Behaviour
	{
		public TerrainData terrainData;
	}

	/// <summary>A blank placeholder for art.</summary>
	public class Sprite : Object { }

	public static class Application
	{
		public static int loadedLevel { get; internal set; }

		/// <summary>The level is loaded at the end of the frame.</summary>
		public static void LoadLevel(int index) { Host.pendingLevel = index; }
	}

	/// <summary>Downloads when made (http(s) through HttpClient, file:// from disk); a coroutine yielding it resumes next frame.</summary>
	public class WWW
	{
		static HttpClient _client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

		public string text { get; private set; }
		public string error { get; private set; }

		public WWW(string url)
		{
			try
			{
				Uri uri = new Uri(url);
				if (uri.IsFile)
				{
					text = File.ReadAllText(uri.LocalPath);
					return;
				}
				HttpResponseMessage response = _client.GetAsync(uri).GetAwaiter().GetResult();
				if (response.IsSuccessStatusCode) text = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
				else error = (int)response.StatusCode + " " + response.ReasonPhrase;
			}
			catch (Exception e)
			{
				error = e.InnerException != null ? e.InnerException.Message : e.Message;
			}
		}
	}

	/// <summary>
	/// Stands in for the animator controller assets too: the state is named after the last bool set true
	/// or trigger set, less its "Is" or "Start" prefix. As in Unity, the state changes when the animator
	/// updates, after the scripts' Update: a bool enters its state only when it is not the current one,
	/// a trigger always re-enters. Every clip lasts one second.
	/// </summary>
	public class Animator : Behaviour
	{
		string _state = "Idle", _pending;
		bool _pendingTrigger;
		float _enteredAt;
		Dictionary<string, float> _floats = new Dictionary<string, float>();

		public void SetBool(string name, bool value)
		{
			if (value) { _pending = name; _pendingTrigger = false; }
			else if (_pending == name) _pending = null;
		}

		public void SetTrigger(string name) { _pending = name; _pendingTrigger = true; }
		public void SetFloat(string name, float value) { _floats[name] = value; }
		public bool IsInTransition(int layerIndex) { return false; }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			return new AnimatorStateInfo { name = _state, normalizedTime = Time.time - _enteredAt };
		}

		internal void update()
		{
			if (_pending == null) return;
			string state = _pending.StartsWith("Start") ? _pending.Substring(5) : _pending.StartsWith("Is") ? _pending.Substring(2) : _pending;
			if (_pendingTrigger || state != _state)
			{
				_state = state;
				_enteredAt = Time.time;
			}
			_pending = null;
		}
	}

	public struct AnimatorStateInfo
	{
		/// <summary>The state's name, for the host's status.</summary>
		public string name;
		public float normalizedTime;
		public bool IsName(string stateName) { return name == stateName; }
	}
}

// Stand-in for the game engine's services (UnityEngine): time, random numbers, saved preferences,
// resources, scene loading, the log and the device's input. Nothing here renders or opens anything.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		public static float time;
		public static float deltaTime;
		public static float timeScale = 1f;
		public static int frameCount;
	}

	public static class Random
	{
		static System.Random rng = new System.Random();

		/// <summary>The upper bound is excluded.</summary>
		public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
	}

	/// <summary>Kept in memory and, when <see cref="file"/> is set, in that file between runs.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values;
		static string path;

		public static string file
		{
			get { return path; }
			set { path = value; values = null; }
		}

		static Dictionary<string, object> Values
		{
			get
			{
				if (values != null) { return values; }
				values = new Dictionary<string, object>();
				if (path == null || !File.Exists(path)) { return values; }
				foreach (string line in File.ReadAllLines(path))
				{
					string[] part = line.Split('\t');
					if (part.Length < 3) { continue; }
					values[part[1]] = part[0] == "i" ? int.Parse(part[2], CultureInfo.InvariantCulture)
						: part[0] == "f" ? float.Parse(part[2], CultureInfo.InvariantCulture) : (object)part[2];
				}
				return values;
			}
		}

		static void Set(string key, object value)
		{
			Values[key] = value;
			if (path == null) { return; }
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, object> kv in values)
			{
				string kind = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
				lines.Add(kind + "\t" + kv.Key + "\t" + Convert.ToString(kv.Value, CultureInfo.InvariantCulture));
			}
			File.WriteAllLines(path, lines);
		}

		static T Get<T>(string key, T fallback)
		{
			return Values.TryGetValue(key, out object v) && v is T t ? t : fallback;
		}

		public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
		public static float GetFloat(string key, float defaultValue = 0f) { return Get(key, defaultValue); }
		public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value); }

		public static void DeleteAll()
		{
			Values.Clear();
			if (path != null && File.Exists(path)) { File.Delete(path); }
		}
	}

	public static class Resources
	{
		static Dictionary<string, Prefab> prefabs = new Dictionary<string, Prefab>();

		/// <summary>Registers a placeholder prefab; each Instantiate of it runs the builder again.</summary>
		public static void Register(string path, Func<GameObject> build)
		{
			prefabs[path] = new Prefab { name = path.Substring(path.LastIndexOf('/') + 1), build = build };
		}

		public static Object Load(string path)
		{
			Prefab p;
			return prefabs.TryGetValue(path, out p) ? p : null;
		}

		public static void UnloadUnusedAssets() { }
	}

	public static class Application
	{
		public static string loadedLevelName = "";
		public static string lastOpenedURL;

		/// <summary>Inside a frame the load happens when the frame ends, as the engine does.</summary>
		public static void LoadLevel(string name) { Host.LoadScene(name); }

		/// <summary>Prints the address and opens nothing.</summary>
		public static void OpenURL(string url)
		{
			lastOpenedURL = url;
			Console.WriteLine("[open URL] " + url);
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine("[log] " + message); }
	}

	/// <summary>The device's tilt and the key states that a pad feeds in.</summary>
	public static class Input
	{
		static HashSet<KeyCode> held = new HashSet<KeyCode>();
		static Dictionary<KeyCode, int> downFrame = new Dictionary<KeyCode, int>();
		static Dictionary<KeyCode, int> upFrame = new Dictionary<KeyCode, int>();

		public static Vector3 acceleration = new Vector3(0, 0, -1);

		/// <summary>Tilts the device sideways: x from -1 (left) to 1 (right).</summary>
		public static void Tilt(float x) { acceleration = new Vector3(x, 0, -1); }

		public static bool GetKeyDown(KeyCode key) { return downFrame.TryGetValue(key, out int f) && f == Time.frameCount; }
		public static bool GetKeyUp(KeyCode key) { return upFrame.TryGetValue(key, out int f) && f == Time.frameCount; }

		/// <summary>A key pressed now reads as down in the next frame.</summary>
		internal static void SetKey(KeyCode key, bool down)
		{
			if (down ? !held.Add(key) : !held.Remove(key)) { return; }
			(down ? downFrame : upFrame)[key] = Time.frameCount + 1;
		}
	}

	public enum KeyCode
	{
		None, Return,
		JoystickButton0, JoystickButton1, JoystickButton2, JoystickButton3, JoystickButton4, JoystickButton5,
		JoystickButton6, JoystickButton7, JoystickButton8, JoystickButton9, JoystickButton10, JoystickButton11,
		JoystickButton12, JoystickButton13
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public RequireComponent(Type type) { }
	}

	/// <summary>Plain physics: bodies move by their velocity; a joint carries its connected body along.</summary>
	internal static class Physics
	{
		internal static void Step(float dt)
		{
			foreach (GameObject go in Host.Active())
			{
				Rigidbody body = go.GetComponent<Rigidbody>();
				if (body != null) { go.transform.position += body.velocity * dt; }
			}
			foreach (GameObject go in Host.Active())
			{
				foreach (Component c in go.components.ToArray())
				{
					if (c is CharacterJoint joint && joint.connectedBody != null)
					{
						joint.connectedBody.transform.position = go.transform.position + joint.offset;
						joint.connectedBody.velocity = go.rigidbody != null ? go.rigidbody.velocity : Vector3.zero;
					}
				}
			}
		}
	}
}

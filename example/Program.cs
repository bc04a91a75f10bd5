// The start of the game: loads the first scene, then reads a player's commands from standard input
// (see README) and prints what the game says.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Runs the game from text commands. A command either names a built-in (scene, touch, place,
/// frames, show), an active object whose components receive a method call, or a type whose static
/// method is called.
/// </summary>
public static class Program
{
	/// <summary>
	/// The popup text printed last, or null while no popup shows. Hiding the popup resets it to
	/// null, so the same text shown again is printed again.
	/// </summary>
	static string lastPopup;

	public static void Main()
	{
		// Set before any scene loads, so every saved value is read from the file named by
		// PLAYERPREFS, or from playerprefs.txt when that variable is unset.
		PlayerPrefs.file = Environment.GetEnvironmentVariable("PLAYERPREFS") ?? "playerprefs.txt";
		// The scene and prefab builders must be registered before the first Load, which builds the
		// scene from them.
		Scenes.Register();
		Load("LoadGameplay");
		// Load has already settled, so the name printed is the scene the loaders finally sent the
		// player to.
		Console.WriteLine("scene " + Application.loadedLevelName);
		string line;
		// ReadLine returns null at the end of input, which ends the game just as "quit" does.
		while ((line = Console.ReadLine()) != null)
		{
			line = line.Trim();
			if (line == "quit") { break; }
			if (line == "" || line.StartsWith("#")) { continue; }
			try { Run(Words(line)); }
			catch (Exception e) { Console.WriteLine("error: " + (e is TargetInvocationException ? e.InnerException : e).Message); }
			// Runs after every command, failed ones too, so a popup raised before the failure is
			// still printed.
			ReportPopup();
		}
	}

	/// <summary>The words of a command; an object name with a space ("Main Camera") stays one word.</summary>
	static string[] Words(string line)
	{
		List<string> w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries).ToList();
		// Joins two neighbouring words when they name an active object, e.g. "Main Camera show"
		// becomes ["Main Camera", "show"]. Only pairs are tried, so a name of three words is not
		// rejoined.
		for (int i = 0; i + 1 < w.Count; i++)
		{
			if (GameObject.Find(w[i] + " " + w[i + 1]) != null)
			{
				w[i] += " " + w[i + 1];
				w.RemoveAt(i + 1);
			}
		}
		return w.ToArray();
	}

	/// <summary>Loads a scene and runs frames until no script sends the player on to another.</summary>
	public static void Load(string scene)
	{
		Application.LoadLevel(scene);
		Settle();
	}

	/// <summary>Runs frames until no script sends the player on to another scene.</summary>
	public static void Settle()
	{
		string before;
		do
		{
			// The level is read before each frame, and frames keep running while that frame
			// changed it. A chain such as LoadGameplay handing on to another scene therefore ends
			// on the last scene, after one frame that changed nothing.
			before = Application.loadedLevelName;
			Host.Frame();
		} while (Application.loadedLevelName != before);
	}

	static void Run(string[] w)
	{
		// w[0] always exists, because blank lines never reach Run.
		switch (w[0])
		{
			case "scene":
				Load(w[1]);
				Console.WriteLine("scene " + Application.loadedLevelName);
				return;
			case "touch":
				// Only x comes from the command; y is always 240.
				UICamera.lastTouchPosition = new Vector2(Number(w[1]), 240);
				return;
			case "place":
				Find(w[1]).transform.position = new Vector3(Number(w[2]), Number(w[3]), Number(w[4]));
				return;
			case "frames":
				for (int i = int.Parse(w[1]); i > 0; i--)
				{
					Host.Frame();
					// Checked after each frame, so a popup that appears and vanishes within a run
					// of frames is still printed.
					ReportPopup();
				}
				return;
			case "show":
				if (w.Length > 1) { ShowFields(Find(w[1])); } else { ShowScreen(); }
				return;
		}
		// Beyond the built-ins, a command needs at least a target and a method name; the words
		// after them are the method's arguments.
		if (w.Length < 2) { throw new ArgumentException("unknown command " + w[0]); }
		string[] args = w.Skip(2).ToArray();
		GameObject target = GameObject.Find(w[0]);
		// Remembered so that a call which loads a scene can be noticed afterwards.
		string scene = Application.loadedLevelName;
		if (target != null)
		{
			// As NGUI does, the control touched becomes the selected one.
			if (w[1] == "OnPress" || w[1] == "OnClick") { UICamera.selectedObject = target; }
			bool sent = false;
			// Every component with a matching method is called, not only the first, and each
			// result is printed. One command can therefore reach several scripts on the object.
			foreach (Component c in target.GetComponents(typeof(Component)))
			{
				MethodInfo m = FindMethod(c.GetType(), w[1], args.Length, BindingFlags.Instance);
				if (m != null) { Print(m.Invoke(c, Convert(m, args)), m); sent = true; }
			}
			if (!sent) { throw new ArgumentException(w[0] + " has no " + w[1] + " taking " + args.Length + " argument(s)"); }
			// A button that loads a scene: the player lands where its loaders send him.
			if (Application.loadedLevelName != scene)
			{
				Settle();
				Console.WriteLine("scene " + Application.loadedLevelName);
			}
			return;
		}
		// Used only when no active object has that name: the first type named w[0] in the game's
		// assembly, which must have a static method that matches.
		Type type = typeof(CarControl).Assembly.GetTypes().FirstOrDefault(t => t.Name == w[0]);
		MethodInfo s = type == null ? null : FindMethod(type, w[1], args.Length, BindingFlags.Static);
		if (s == null) { throw new ArgumentException("no active object or static method " + w[0] + " " + w[1]); }
		Print(s.Invoke(null, Convert(s, args)), s);
	}

	static MethodInfo FindMethod(Type type, string name, int argCount, BindingFlags kind)
	{
		// Walks from the type up through its base classes. DeclaredOnly makes each level look at
		// its own methods, so a subclass's method wins over a base one. Only the name and the
		// parameter count are matched; among overloads with equal counts, the first found is
		// taken.
		for (Type t = type; t != null; t = t.BaseType)
		{
			MethodInfo m = t.GetMethods(kind | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
				.FirstOrDefault(x => x.Name == name && x.GetParameters().Length == argCount);
			if (m != null) { return m; }
		}
		return null;
	}

	/// <summary>Each argument takes its parameter's type; a name of an object passes its component of that type.</summary>
	static object[] Convert(MethodInfo m, string[] args)
	{
		ParameterInfo[] ps = m.GetParameters();
		object[] values = new object[args.Length];
		for (int i = 0; i < args.Length; i++)
		{
			// ps has at least args.Length entries, because FindMethod matched the parameter count.
			Type t = ps[i].ParameterType;
			if (t == typeof(GameObject)) { values[i] = Find(args[i]); }
			else if (typeof(Component).IsAssignableFrom(t)) { values[i] = Find(args[i]).GetComponent(t); }
			else if (t.IsEnum) { values[i] = Enum.Parse(t, args[i]); }
			else { values[i] = System.Convert.ChangeType(args[i], t, CultureInfo.InvariantCulture); }
		}
		return values;
	}

	static GameObject Find(string name)
	{
		GameObject go = GameObject.Find(name);
		if (go == null) { throw new ArgumentException("no active object " + name); }
		return go;
	}

	/// <summary>
	/// Parsed with the invariant culture, so "0.5" means one half whatever the machine's locale is.
	/// </summary>
	static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	static void Print(object result, MethodInfo m)
	{
		// Void methods print nothing; any other result prints as "= " and its description.
		if (m.ReturnType != typeof(void)) { Console.WriteLine("= " + Describe(result)); }
	}

	static void ReportPopup()
	{
		GameObject main = GameObject.Find("Main");
		Popup popup = main != null ? main.GetComponent<Popup>() : null;
		// The text is null when there is no "Main", no Popup on it, or its label is inactive, so
		// only a popup on screen counts.
		string text = popup != null && popup.label.gameObject.activeInHierarchy ? popup.label.text : null;
		if (text != null && text != lastPopup) { Console.WriteLine("[popup] " + text.Replace("\n", " ")); }
		lastPopup = text;
	}

	/// <summary>The screen: the text of each active label and 3D text, and the colour of each active sprite.</summary>
	static void ShowScreen()
	{
		foreach (TextMesh text in Object.FindObjectsOfType(typeof(TextMesh)))
		{
			// Each text is named by its grandparent and itself. A trailer's "value" text sits
			// under infoPanel under the trailer root, so it prints under the root's name. Empty 3D
			// texts are skipped, but labels print even when empty.
			if (!string.IsNullOrEmpty(text.text)) { Console.WriteLine(text.transform.parent.parent.name + "/" + text.name + ": " + text.text); }
		}
		foreach (UILabel label in Object.FindObjectsOfType(typeof(UILabel))) { Console.WriteLine(label.name + ": " + label.text.Replace("\n", " ")); }
		foreach (UISprite sprite in Object.FindObjectsOfType(typeof(UISprite))) { Console.WriteLine(sprite.name + ": " + sprite.color); }
	}

	static void ShowFields(GameObject go)
	{
		Console.WriteLine(go.name + " at " + go.transform.position + " rotated " + go.transform.eulerAngles);
		foreach (Component c in go.GetComponents(typeof(Component)))
		{
			// Transforms are skipped because the header line already gives position and rotation.
			if (c is Transform) { continue; }
			List<string> parts = new List<string>();
			foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)) { parts.Add(f.Name + "=" + Describe(f.GetValue(c))); }
			// Properties are limited to the component's own class, while fields include inherited
			// public ones. Indexed properties are skipped, since they cannot be read without an
			// index.
			foreach (PropertyInfo p in c.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
			{
				if (p.CanRead && p.GetIndexParameters().Length == 0) { parts.Add(p.Name + "=" + Describe(p.GetValue(c))); }
			}
			Console.WriteLine("  " + c.GetType().Name + ": " + string.Join(", ", parts));
		}
	}

	static string Describe(object v)
	{
		// An engine object prints as its name, or "null" when its bool test fails. Arrays print
		// their items recursively; other values use the invariant culture.
		if (v is Object o) { return o ? o.name : "null"; }
		if (v is Array a) { return "[" + string.Join(", ", a.Cast<object>().Select(Describe)) + "]"; }
		return v == null ? "null" : System.Convert.ToString(v, CultureInfo.InvariantCulture);
	}
}

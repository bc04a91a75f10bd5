using UnityEngine;
using Xunit;

// The engine's state is static: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts a fresh engine with no saved game and no pad, loads its scene as the example
/// does, and plays it with the messages a player's touches send.
/// </summary>
public abstract class GameTest
{
	static GameTest() { Scenes.Register(); }

	protected GameTest()
	{
		Host.Reset();
		PlayerPrefs.file = null;
		PlayerPrefs.DeleteAll();
		Moga_Input.Disconnect();
		CarMain.mogaConnected = CarMain.mogaPro = false;
		UICamera.selectedObject = null;
		Application.lastOpenedURL = null;
		Input.Tilt(0);
		Level.loadGame = 0;
	}

	protected static void Load(string scene) { Program.Load(scene); }
	protected static void Frames(int n) { Host.Frames(n); }
	protected static GameObject Find(string name) { return GameObject.Find(name); }
	protected static T Get<T>(string name) { return GameObject.Find(name).GetComponent<T>(); }
	protected static void Send(string name, string method, object arg = null) { GameObject.Find(name).SendMessage(method, arg); }
	protected static void Tap(string control) { Send(control, "OnPress", true); Send(control, "OnPress", false); }
	protected static string Text(string label) { return Get<UILabel>(label).text; }
	protected static bool Lit(string light) { return Get<MeshRenderer>(light).material.name == "light on"; }
	protected static CarControl Car { get { return Get<CarControl>("Truck"); } }
	protected static CarMain Main { get { return Get<CarMain>("Main"); } }

	/// <summary>Holds the accelerator until the truck reaches the speed, then lets go.</summary>
	protected static void DriveTo(int kmh)
	{
		Send("accelerate", "OnPress", true);
		for (int i = 0; i < 3000 && Car.speed < kmh; i++) { Frames(1); }
		Send("accelerate", "OnPress", false);
	}
}

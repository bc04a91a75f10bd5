// Stand-in for the MOGA pad plug-in (a device). A test or the host connects a pad (pro or not),
// presses and releases its buttons and sets its axes; the scripts read them as from the real pad.
// Buttons: A JoystickButton0, B 1, X 2, Y 3, L1 4, R1 5, Select 6, Start 7, L3 8,
// D-pad up 10, down 11, left 12, right 13. Axes: Horizontal, L2, R2, LookHorizontal, LookVertical.
using System.Collections.Generic;
using UnityEngine;

public static class Moga_Input
{
	static Dictionary<string, float> axes = new Dictionary<string, float>();
	internal static bool connected, pro, registered;

	public static void RegisterMogaController() { registered = true; }
	public static bool GetKeyDown(KeyCode key) { return Input.GetKeyDown(key); }
	public static bool GetKeyUp(KeyCode key) { return Input.GetKeyUp(key); }
	public static float GetAxis(string axis) { return axes.TryGetValue(axis, out float v) ? v : 0f; }

	public static void Connect(bool mogaPro)
	{
		connected = true;
		pro = mogaPro;
	}

	public static void Disconnect()
	{
		connected = pro = false;
		axes.Clear();
	}

	public static void Press(KeyCode key) { Input.SetKey(key, true); }
	public static void Release(KeyCode key) { Input.SetKey(key, false); }
	public static void SetAxis(string axis, float value) { axes[axis] = value; }
}

public class Moga_ControllerManager : MonoBehaviour
{
	public KeyCode p1ButtonA = KeyCode.JoystickButton0;
	public KeyCode p1ButtonB = KeyCode.JoystickButton1;
	public KeyCode p1ButtonX = KeyCode.JoystickButton2;
	public KeyCode p1ButtonY = KeyCode.JoystickButton3;
	public KeyCode p1ButtonL1 = KeyCode.JoystickButton4;
	public KeyCode p1ButtonR1 = KeyCode.JoystickButton5;
	public KeyCode p1ButtonSelect = KeyCode.JoystickButton6;
	public KeyCode p1ButtonStart = KeyCode.JoystickButton7;
	public KeyCode p1ButtonL3 = KeyCode.JoystickButton8;
	public KeyCode p1ButtonDPadUp = KeyCode.JoystickButton10;
	public KeyCode p1ButtonDPadDown = KeyCode.JoystickButton11;
	public KeyCode p1ButtonDPadLeft = KeyCode.JoystickButton12;
	public KeyCode p1ButtonDPadRight = KeyCode.JoystickButton13;

	public bool isControllerConnected() { return Moga_Input.connected && Moga_Input.registered; }
	public bool isControllerMogaPro() { return Moga_Input.pro; }
}

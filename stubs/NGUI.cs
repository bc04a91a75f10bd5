// Stand-in for the NGUI menu toolkit: labels, sprites, buttons, the UI camera and the slider, with the
// members the scripts use. NGUI hands a touch to a control as OnPress(bool), OnClick() or OnDrag().
using System;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UISprite : UIWidget
{
}

public class UIButtonColor : MonoBehaviour
{
	public Color defaultColor = Color.white;
	public Color hover = new Color(0.88f, 0.88f, 0.88f);
	/// <summary>The colour the button shows now.</summary>
	public Color shown = Color.white;

	public void OnHover(bool isOver) { shown = isOver ? hover : defaultColor; }
}

public class UIButton : UIButtonColor
{
	/// <summary>What the scene wires to a click of this button.</summary>
	public Action onClick;

	void OnClick()
	{
		if (onClick != null) { onClick(); }
	}
}

public class UICamera : MonoBehaviour
{
	public static int currentTouchID;
	public static Vector2 lastTouchPosition;
	/// <summary>The control last touched; a submit key clicks it.</summary>
	public static GameObject selectedObject;
	public KeyCode submitKey0 = KeyCode.Return;
	public KeyCode submitKey1 = KeyCode.None;

	void Update()
	{
		if (selectedObject != null && (Input.GetKeyDown(submitKey0) || Input.GetKeyDown(submitKey1)))
		{
			selectedObject.SendMessage("OnClick");
		}
	}
}

public class UISlider : MonoBehaviour
{
	public float value { get; set; }
}

// Stand-in for the NGUI widget library: touch delivery (UICamera), UIEventListener and buttons.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public class MouseOrTouch
	{
		public Vector2 pos;
		public Camera pressedCam;
	}

	// The touch, its id and the camera of the message being delivered; null/-1 between messages.
	public static MouseOrTouch currentTouch;
	public static int currentTouchID = -1;
	public static Camera currentCamera;

	static readonly Dictionary<int, MouseOrTouch> s_touches = new Dictionary<int, MouseOrTouch>();

	// Host side (the player and tests): what a finger does to a widget, delivered as NGUI's
	// messages. A press sends OnPress(true), a release OnPress(false), a drag OnDrag(delta);
	// a click is a press, a release and OnClick.
	public static void Press(GameObject go, int touchId, Vector2 pos, bool pressed)
	{
		MouseOrTouch touch = Touch(go, touchId);
		touch.pos = pos;
		if (pressed) touch.pressedCam = currentCamera;
		Notify(go, "OnPress", pressed);
		EndTouch();
	}

	public static void Drag(GameObject go, int touchId, Vector2 delta)
	{
		MouseOrTouch touch = Touch(go, touchId);
		touch.pos += delta;
		Notify(go, "OnDrag", delta);
		EndTouch();
	}

	public static void Click(GameObject go, int touchId, Vector2 pos)
	{
		Press(go, touchId, pos, true);
		Press(go, touchId, pos, false);
		Touch(go, touchId);
		Notify(go, "OnClick", null);
		EndTouch();
	}

	// Sends the message to the object's scripts, unless the object is inactive or switched off
	// for touches (a disabled collider, or a UIButton / UIImageButton with isEnabled false).
	public static void Notify(GameObject go, string funcName, object obj)
	{
		if (!NGUITools.GetActive(go)) return;
		Collider col = go.GetComponent<Collider>();
		if (col != null && !col.enabled) return;
		UIButton button = go.GetComponent<UIButton>();
		if (button != null && !button.isEnabled) return;
		UIImageButton imageButton = go.GetComponent<UIImageButton>();
		if (imageButton != null && !imageButton.isEnabled) return;

		if (obj == null) go.SendMessage(funcName, SendMessageOptions.DontRequireReceiver);
		else go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
	}

	static MouseOrTouch Touch(GameObject go, int touchId)
	{
		if (!s_touches.TryGetValue(touchId, out MouseOrTouch touch))
		{
			touch = new MouseOrTouch();
			s_touches[touchId] = touch;
		}
		currentTouch = touch;
		currentTouchID = touchId;
		currentCamera = NGUITools.FindCameraForLayer(go.layer);
		return touch;
	}

	static void EndTouch()
	{
		currentTouch = null;
		currentTouchID = -1;
		currentCamera = null;
	}
}

// Hands the touch messages its object receives on to delegates.
public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);
	public delegate void BoolDelegate(GameObject go, bool state);
	public delegate void VectorDelegate(GameObject go, Vector2 delta);

	public VoidDelegate onClick;
	public BoolDelegate onPress;
	public VectorDelegate onDrag;

	void OnClick() { if (onClick != null) onClick(gameObject); }
	void OnPress(bool isPressed) { if (onPress != null) onPress(gameObject, isPressed); }
	void OnDrag(Vector2 delta) { if (onDrag != null) onDrag(gameObject, delta); }

	// The object's listener, added if it has none.
	public static UIEventListener Get(GameObject go)
	{
		UIEventListener listener = go.GetComponent<UIEventListener>();
		if (listener == null) listener = go.AddComponent<UIEventListener>();
		return listener;
	}
}

// A disabled button takes no touches (see UICamera.Notify).
public class UIButton : MonoBehaviour
{
	public bool isEnabled { get; set; } = true;
}

public class UIImageButton : MonoBehaviour
{
	public bool isEnabled { get; set; } = true;
}

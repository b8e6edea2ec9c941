// Stand-in for the NGUI widget library: panels, anchors, tables, scroll views, the UI root and draw calls.
using System.Collections.Generic;
using UnityEngine;

public class UIPanel : UIRect
{
	float m_alpha = 1f;

	public override float alpha
	{
		get { return m_alpha; }
		set { m_alpha = Mathf.Clamp01(value); }
	}

	// Clip centre (x, y) and size (z, w).
	public Vector4 baseClipRegion;
	public bool anchorOffset;

	// The clip width, or the screen's when the panel does not clip.
	public float width { get { return baseClipRegion.z > 0f ? baseClipRegion.z : Screen.width; } }

	// Nothing is drawn or laid out here: the anchors are kept as set.
	public void Refresh() { }
	public void UpdateAnchors() { }
}

public class UIAnchor : MonoBehaviour
{
	public enum Side { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	public Side side = Side.Center;
	public Vector2 relativeOffset;
}

public class UIRoot : MonoBehaviour
{
	// The virtual screen height the UI is laid out for.
	public int activeHeight = 720;
}

// Lays its active children out in one column, top down, in hierarchy order.
public class UITable : MonoBehaviour
{
	public delegate void OnReposition();

	// Set to lay the children out again at the end of the frame.
	public bool repositionNow;
	public OnReposition onReposition;

	void Start()
	{
		Reposition();
	}

	void LateUpdate()
	{
		if (!repositionNow) return;
		repositionNow = false;
		Reposition();
	}

	public void Reposition()
	{
		float top = 0f;
		for (int i = 0; i < transform.childCount; ++i)
		{
			Transform child = transform.GetChild(i);
			if (!child.gameObject.activeSelf) continue;
			Bounds b = NGUIMath.CalculateRelativeWidgetBounds(child);
			Vector3 pos = child.localPosition;
			pos.x = -b.min.x;
			pos.y = top - b.max.y;
			child.localPosition = pos;
			top -= b.size.y;
		}
		if (onReposition != null) onReposition();
	}
}

// A drag on the scroll view moves it along its axis; the release fires onDragFinished.
public class UIScrollView : MonoBehaviour
{
	public enum Movement { Horizontal, Vertical }

	public delegate void OnDragNotification();

	public Movement movement;
	public OnDragNotification onDragFinished;

	Vector3 m_startPosition;

	public UIPanel panel { get { return GetComponent<UIPanel>(); } }

	// Its content's widgets, in its own space.
	public Bounds bounds { get { return NGUIMath.CalculateRelativeWidgetBounds(transform); } }

	public bool canMoveHorizontally { get { return movement == Movement.Horizontal; } }
	public bool canMoveVertically { get { return movement == Movement.Vertical; } }

	void Awake()
	{
		m_startPosition = transform.localPosition;
	}

	// Back to where it started.
	public void ResetPosition()
	{
		transform.localPosition = m_startPosition;
	}

	void OnDrag(Vector2 delta)
	{
		Vector3 pos = transform.localPosition;
		if (canMoveHorizontally) pos.x += delta.x;
		if (canMoveVertically) pos.y += delta.y;
		transform.localPosition = pos;
	}

	void OnPress(bool pressed)
	{
		if (!pressed && onDragFinished != null) onDragFinished();
	}
}

// One batch of drawn geometry. Nothing is drawn here, so activeList stays empty.
public class UIDrawCall : MonoBehaviour
{
	public static BetterList<UIDrawCall> activeList = new BetterList<UIDrawCall>();

	public UIPanel panel;
	public int finalRenderQueue;
}

public class BetterList<T>
{
	readonly List<T> m_items = new List<T>();

	public int size { get { return m_items.Count; } }
	public T this[int i] { get { return m_items[i]; } }
}

// Stand-in for the NGUI widget library: widgets (labels, sprites, textures, slider, toggle, input) holding their values.
using System.Collections.Generic;
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	public class AnchorPoint
	{
		public Camera targetCam;
		public float relative;
		public int absolute;
	}

	public AnchorPoint leftAnchor = new AnchorPoint();
	public AnchorPoint rightAnchor = new AnchorPoint();
	public AnchorPoint topAnchor = new AnchorPoint();
	public AnchorPoint bottomAnchor = new AnchorPoint();

	public abstract float alpha { get; set; }

	public Transform cachedTransform { get { return transform; } }
	public GameObject cachedGameObject { get { return gameObject; } }
}

public class UIWidget : UIRect
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	public Color color = Color.white;
	public Pivot pivot = Pivot.Center;
	public int width = 100;
	public int height = 100;
	public int depth;

	public override float alpha
	{
		get { return color.a; }
		set { Color c = color; c.a = value; color = c; }
	}

	public Vector2 localSize { get { return new Vector2(width, height); } }

	public UIPanel panel { get { return NGUITools.FindInParents<UIPanel>(gameObject); } }

	// Nothing is drawn here, so there is no geometry to rebuild or resize.
	public void SetDirty() { }
	public void MakePixelPerfect() { }

	// The widget's rectangle in its own space: the pivot is the origin
	// (TopLeft puts the rectangle right of and below it, Center around it).
	internal Vector3[] LocalCorners()
	{
		int index = (int)pivot;
		float px = (index % 3) * 0.5f;
		float py = 1f - (index / 3) * 0.5f;
		float x0 = -px * width, x1 = x0 + width;
		float y0 = -py * height, y1 = y0 + height;
		return new[] { new Vector3(x0, y0, 0f), new Vector3(x0, y1, 0f), new Vector3(x1, y1, 0f), new Vector3(x1, y0, 0f) };
	}
}

public class UILabel : UIWidget
{
	public enum Overflow { ShrinkContent }

	public string text = "";
	public int fontSize;
	public FontStyle fontStyle;
	public int maxLineCount;
	public Overflow overflowMethod;
}

public class UIAtlas : MonoBehaviour
{
}

public class UISprite : UIWidget
{
	public enum Type { Simple, Filled }
	public enum FillDirection { Horizontal }

	public UIAtlas atlas;
	public string spriteName;
	public Type type;
	public FillDirection fillDirection;
	public bool invert;

	float m_fillAmount = 1f;

	public float fillAmount
	{
		get { return m_fillAmount; }
		set { m_fillAmount = Mathf.Clamp01(value); }
	}
}

public class UITexture : UIWidget
{
}

public class UISlider : MonoBehaviour
{
	public Transform thumb;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	float m_value;

	// 0 to 1; onChange fires when it changes.
	public float value
	{
		get { return m_value; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (v == m_value) return;
			m_value = v;
			EventDelegate.Execute(onChange);
		}
	}

	// The older name of value.
	public float sliderValue
	{
		get { return value; }
		set { this.value = value; }
	}
}

public class UIToggle : MonoBehaviour
{
	public List<EventDelegate> onChange = new List<EventDelegate>();

	bool m_value;

	// onChange fires when it changes.
	public bool value
	{
		get { return m_value; }
		set
		{
			if (value == m_value) return;
			m_value = value;
			EventDelegate.Execute(onChange);
		}
	}

	// A click flips the toggle.
	void OnClick()
	{
		if (enabled) value = !value;
	}
}

public class UIInput : MonoBehaviour
{
	// Returns the character to insert, or '\0' to refuse it.
	public delegate char OnValidate(string text, int charIndex, char addedChar);

	public UILabel label;
	public Color activeTextColor = Color.white;
	public OnValidate onValidate;
	public List<EventDelegate> onSubmit = new List<EventDelegate>();

	string m_value = "";
	string m_defaultText = "";

	public string value
	{
		get { return m_value; }
		set { m_value = value ?? ""; UpdateLabel(); }
	}

	// The older name of value.
	public string text
	{
		get { return value; }
		set { this.value = value; }
	}

	// Shown by the label while the input is empty.
	public string defaultText
	{
		get { return m_defaultText; }
		set { m_defaultText = value ?? ""; UpdateLabel(); }
	}

	// Typing: each character goes through onValidate before it is appended.
	public void Insert(string typed)
	{
		foreach (char c in typed)
		{
			char accepted = onValidate != null ? onValidate(m_value, m_value.Length, c) : c;
			if (accepted != '\0') m_value += accepted;
		}
		UpdateLabel();
	}

	// The person confirms the text: onSubmit fires.
	public void Submit()
	{
		EventDelegate.Execute(onSubmit);
	}

	void UpdateLabel()
	{
		if (label != null) label.text = m_value.Length > 0 ? m_value : m_defaultText;
	}
}

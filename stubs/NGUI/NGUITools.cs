// Stand-in for the NGUI widget library: NGUITools and NGUIMath helpers.
using UnityEngine;

public static class NGUITools
{
	// The component on the object or its nearest parent that has one.
	public static T FindInParents<T>(GameObject go) where T : Component
	{
		return go == null ? null : FindInParents<T>(go.transform);
	}

	public static T FindInParents<T>(Transform trans) where T : Component
	{
		for (Transform t = trans; t != null; t = t.parent)
		{
			T comp = t.GetComponent<T>();
			if (comp != null) return comp;
		}
		return null;
	}

	// The first camera that draws the given layer.
	public static Camera FindCameraForLayer(int layer)
	{
		int mask = 1 << layer;
		foreach (Camera cam in Object.FindObjectsOfType<Camera>())
		{
			if ((cam.cullingMask & mask) != 0) return cam;
		}
		return null;
	}

	public static bool GetActive(GameObject go)
	{
		return go != null && go.activeInHierarchy;
	}

	// Plays the clip once through an AudioSource beside the scene's AudioListener (put on the
	// main camera if there is none).
	public static AudioSource PlaySound(AudioClip clip)
	{
		if (clip == null) return null;
		AudioListener listener = Object.FindObjectOfType<AudioListener>();
		if (listener == null)
		{
			Camera cam = Camera.main;
			if (cam == null) return null;
			listener = cam.gameObject.AddComponent<AudioListener>();
		}
		AudioSource source = listener.GetComponent<AudioSource>();
		if (source == null) source = listener.gameObject.AddComponent<AudioSource>();
		source.PlayOneShot(clip);
		return source;
	}

	// A new child of go holding a sprite.
	public static UISprite AddSprite(GameObject go, UIAtlas atlas, string spriteName)
	{
		GameObject child = new GameObject("Sprite");
		child.layer = go.layer;
		child.transform.parent = go.transform;
		child.transform.localPosition = Vector3.zero;
		child.transform.localScale = Vector3.one;
		UISprite sprite = child.AddComponent<UISprite>();
		sprite.atlas = atlas;
		sprite.spriteName = spriteName;
		return sprite;
	}

	// A box collider on go covering its widgets.
	public static BoxCollider AddWidgetCollider(GameObject go)
	{
		BoxCollider box = go.GetComponent<BoxCollider>();
		if (box == null) box = go.AddComponent<BoxCollider>();
		Bounds b = NGUIMath.CalculateRelativeWidgetBounds(go.transform);
		box.center = b.center;
		box.size = new Vector3(b.size.x, b.size.y, 0f);
		return box;
	}
}

public static class NGUIMath
{
	public static Bounds CalculateRelativeWidgetBounds(Transform trans)
	{
		return CalculateRelativeWidgetBounds(trans, trans);
	}

	// The box around the enabled widgets under content, in relativeTo's local space.
	public static Bounds CalculateRelativeWidgetBounds(Transform relativeTo, Transform content)
	{
		bool found = false;
		Vector3 min = Vector3.zero, max = Vector3.zero;
		foreach (UIWidget widget in content.GetComponentsInChildren<UIWidget>())
		{
			if (!widget.enabled) continue;
			foreach (Vector3 corner in widget.LocalCorners())
			{
				Vector3 p = relativeTo.InverseTransformPoint(widget.transform.TransformPoint(corner));
				min = found ? Vector3.Min(min, p) : p;
				max = found ? Vector3.Max(max, p) : p;
				found = true;
			}
		}
		return new Bounds((min + max) * 0.5f, max - min);
	}
}

// Small helpers for building scene objects in code (shared by the host's scene builders).
using UnityEngine;

public static class SceneKit
{
	// A new GameObject under parent (null = scene root), local position zero.
	public static GameObject Obj(string name, GameObject parent)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
		{
			go.transform.parent = parent.transform;
		}
		go.transform.localPosition = Vector3.zero;
		return go;
	}

	// A new GameObject under parent at a local position.
	public static GameObject Obj(string name, GameObject parent, Vector3 localPosition)
	{
		GameObject go = Obj(name, parent);
		go.transform.localPosition = localPosition;
		return go;
	}

	public static T Add<T>(GameObject go) where T : Component
	{
		return go.AddComponent<T>();
	}

	// A new child object carrying one component.
	public static T Child<T>(string name, GameObject parent) where T : Component
	{
		return Obj(name, parent).AddComponent<T>();
	}

	// An Animation with placeholder clips of the given names and lengths (pairs: name, length).
	public static Animation Anim(GameObject go, params object[] clips)
	{
		Animation anim = go.GetComponent<Animation>();
		if (anim == null)
		{
			anim = go.AddComponent<Animation>();
		}
		for (int i = 0; i + 1 < clips.Length; i += 2)
		{
			string name = (string)clips[i];
			anim.AddClip(new AnimationClip(name, System.Convert.ToSingle(clips[i + 1])), name);
		}
		return anim;
	}

	public static UILabel Text(string name, GameObject parent, float x, float y)
	{
		return Obj(name, parent, new Vector3(x, y, 0f)).AddComponent<UILabel>();
	}

	public static UILabel Label(string name, GameObject parent, string key, float x, float y)
	{
		UILabel label = Text(name, parent, x, y);
		label.text = Localization.Localize(key);
		label.gameObject.AddComponent<UILocalize>().key = key;
		return label;
	}

	public static T Sprite<T>(string name, GameObject parent, string spriteName, float x, float y) where T : UISprite
	{
		T sprite = Obj(name, parent, new Vector3(x, y, 0f)).AddComponent<T>();
		sprite.spriteName = spriteName;
		return sprite;
	}

	// A button: collider, UIButtonMessage to target.functionName (none when functionName is null), and a localized label.
	public static GameObject Button(string name, GameObject parent, GameObject target, string functionName, string key, float x, float y)
	{
		GameObject go = Obj(name, parent, new Vector3(x, y, 0f));
		go.AddComponent<BoxCollider>().size = new Vector3(180f, 70f, 1f);
		if (functionName != null)
		{
			Message(go, target, functionName);
		}
		if (key != null)
		{
			Label(name + "Label", go, key, 0f, 0f);
		}
		return go;
	}

	public static void Message(GameObject go, GameObject target, string functionName)
	{
		UIButtonMessage message = go.AddComponent<UIButtonMessage>();
		message.target = target;
		message.functionName = functionName;
	}

	public class ParentalPopup
	{
		public TweenScale tween;
		public UIFilledSprite bar;
		public UILocalize label;
	}

	// A hold-to-confirm popup (prefix + "Popup", "Text", "WaitBar") that its TweenScale grows from a small scale.
	public static ParentalPopup Parental(string prefix, GameObject parent, float smallScale)
	{
		GameObject go = Obj(prefix + "Popup", parent, new Vector3(0f, 0f, -10f));
		ParentalPopup p = new ParentalPopup();
		p.tween = go.AddComponent<TweenScale>();
		p.tween.from = new Vector3(smallScale, smallScale, 1f);
		p.tween.duration = 0.2f;
		p.tween.enabled = false;
		p.label = Label(prefix + "Text", go, "parentalPopupDescBlocked", 0f, 40f).GetComponent<UILocalize>();
		p.bar = Sprite<UIFilledSprite>(prefix + "WaitBar", go, "waitBar", 0f, -40f);
		p.bar.fillAmount = 0f;
		// Shrunk after its children are added, since parenting keeps their world scale.
		go.transform.localScale = p.tween.from;
		return p;
	}

	public static TweenPosition Slide(GameObject go, Vector3 from, Vector3 to)
	{
		TweenPosition tween = go.AddComponent<TweenPosition>();
		tween.from = from;
		tween.to = to;
		tween.duration = 0.3f;
		tween.enabled = false;
		go.transform.localPosition = from;
		return tween;
	}

	public static void SetLayer(Transform t)
	{
		t.gameObject.layer = GameWorld.UILayer;
		foreach (Transform child in t)
		{
			SetLayer(child);
		}
	}
}

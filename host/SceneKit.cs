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

	// A new prefab (asset) root, or a child object under a prefab.
	public static GameObject Prefab(string name, GameObject parent = null)
	{
		return parent == null ? Engine.NewPrefab(name) : Obj(name, parent);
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
}

// Stand-in for UnityEngine.GameObject: components, activation (Unity 4 API) and SendMessage.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeFlag = true;
		internal bool asset;
		internal bool keepOnLoad;
		internal bool dying;

		public GameObject(string name)
		{
			this.name = name;
			Transform t = new Transform();
			t.owner = this;
			components.Add(t);
			Engine.objects.Add(this);
		}

		/// <summary>
		/// Any int is stored here, unlike Unity, which rejects layers outside 0 to 31.
		/// </summary>
		public int layer { get; set; }

		/// <summary>
		/// Any string is accepted as a tag here, unlike Unity, which rejects a tag that is not
		/// defined in the project.
		/// </summary>
		public string tag { get; set; } = "Untagged";

		public Transform transform
		{
			get { return (Transform)components[0]; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public bool activeSelf
		{
			get { return activeFlag; }
		}

		// Assets (prefabs and everything under them) are never active in the hierarchy.
		public bool activeInHierarchy
		{
			get
			{
				if (destroyed || dying || asset || !activeFlag)
				{
					return false;
				}
				Transform p = transform.parentTransform;
				return (object)p == null || p.gameObject.activeInHierarchy;
			}
		}

		public bool active
		{
			get { return activeInHierarchy; }
			set { SetActive(value); }
		}

		internal bool IsAsset
		{
			get
			{
				for (Transform t = transform; (object)t != null; t = t.parentTransform)
				{
					if (t.gameObject.asset)
					{
						return true;
					}
				}
				return false;
			}
		}

		public void SetActive(bool value)
		{
			if (activeFlag != value)
			{
				activeFlag = value;
				Engine.RefreshTree(this);
			}
		}

		public void SetActiveRecursively(bool state)
		{
			foreach (GameObject g in Engine.Collect(this))
			{
				g.activeFlag = state;
			}
			Engine.RefreshTree(this);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType)
		{
			Component c = Attach(componentType);
			Engine.Refresh(c);
			return c;
		}

		public Component AddComponent(string className)
		{
			Type t = Engine.FindComponentType(className);
			if (t == null || t.IsAbstract)
			{
				Debug.LogError("AddComponent: can't add script '" + className + "' (no such non-abstract Component class)");
				return null;
			}
			return AddComponent(t);
		}

		internal Component Attach(Type componentType)
		{
			Component c = (Component)Activator.CreateInstance(componentType);
			c.owner = this;
			components.Add(c);
			Engine.components.Add(c);
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
			{
				if (c is T && !c.destroyed)
				{
					return (T)(object)c;
				}
			}
			return default(T);
		}

		public T GetComponentInChildren<T>()
		{
			T[] found = GetComponentsInChildren<T>(false);
			return found.Length > 0 ? found[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> found = new List<T>();
			foreach (GameObject g in Engine.Collect(this))
			{
				if (includeInactive || g.activeInHierarchy)
				{
					foreach (Component c in g.components)
					{
						if (c is T && !c.destroyed)
						{
							found.Add((T)(object)c);
						}
					}
				}
			}
			return found.ToArray();
		}

		public Collider collider
		{
			get { return GetComponent<Collider>(); }
		}

		public Rigidbody rigidbody
		{
			get { return GetComponent<Rigidbody>(); }
		}

		public Camera camera
		{
			get { return GetComponent<Camera>(); }
		}

		public Animation animation
		{
			get { return GetComponent<Animation>(); }
		}

		public Renderer renderer
		{
			get { return GetComponent<Renderer>(); }
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			Engine.Send(this, methodName, null, false, options);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			Engine.Send(this, methodName, value, true, options);
		}
	}
}

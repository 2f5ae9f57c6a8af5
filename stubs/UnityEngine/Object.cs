// Stand-in for UnityEngine.Object: names, Unity's "fake null", Destroy, Instantiate (serialized-field copy) and object lookup.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		private string objectName;
		internal bool destroyed;

		public virtual string name
		{
			// Still readable after destruction here, unlike Unity, where reading name on a
			// destroyed object throws a MissingReferenceException.
			get { return objectName; }
			set { objectName = value; }
		}

		public override string ToString()
		{
			return destroyed ? "null" : name + " (" + GetType().FullName + ")";
		}

		/// <summary>
		/// Plain reference equality, so a destroyed object does not Equals null here, unlike Unity,
		/// whose Equals follows the same fake-null rule as ==.
		/// </summary>
		public override bool Equals(object other)
		{
			return ReferenceEquals(this, other);
		}

		public override int GetHashCode()
		{
			return RuntimeHelpers.GetHashCode(this);
		}

		// A destroyed object compares equal to null, as in Unity.
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.destroyed;
			bool bNull = (object)b == null || b.destroyed;
			if (aNull || bNull)
			{
				return aNull && bNull;
			}
			return (object)a == (object)b;
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object o)
		{
			return (object)o != null && !o.destroyed;
		}

		public static void Destroy(Object obj)
		{
			Engine.DestroyLater(obj);
		}

		public static void DestroyImmediate(Object obj)
		{
			Engine.DestroyNow(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if ((object)go == null && target is Component)
			{
				go = ((Component)target).gameObject;
			}
			if ((object)go != null)
			{
				go.transform.root.gameObject.keepOnLoad = true;
			}
		}

		public static Object FindObjectOfType(Type type)
		{
			Object[] found = Find(type, true);
			return found.Length > 0 ? found[0] : null;
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			return Find(type, false);
		}

		// Active objects of the loaded scenes, in creation order.
		private static Object[] Find(Type type, bool first)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in Engine.objects)
			{
				if (!go.activeInHierarchy)
				{
					continue;
				}
				if (type.IsInstanceOfType(go))
				{
					found.Add(go);
				}
				foreach (Component c in go.components)
				{
					if (!c.destroyed && type.IsInstanceOfType(c))
					{
						found.Add(c);
					}
				}
				if (first && found.Count > 0)
				{
					break;
				}
			}
			return found.ToArray();
		}

		public static Object Instantiate(Object original)
		{
			return Copy(original, false, Vector3.zero, Quaternion.identity);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Copy(original, true, position, rotation);
		}

		private static Object Copy(Object original, bool place, Vector3 position, Quaternion rotation)
		{
			if (original == null)
			{
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			GameObject source = original is Component ? ((Component)original).gameObject : original as GameObject;
			if ((object)source == null)
			{
				// Unity also clones other Object kinds such as materials or ScriptableObjects,
				// while this stub throws for them.
				throw new ArgumentException("Instantiate supports GameObjects and Components only.");
			}
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject copy;
			Engine.deferring++;
			try
			{
				copy = CopyTree(source, null, map);
				copy.name = source.name + "(Clone)";
				copy.transform.localPosition = place ? position : source.transform.position;
				copy.transform.localRotation = place ? rotation : source.transform.rotation;
				foreach (KeyValuePair<object, object> pair in map)
				{
					if (pair.Key is Component && !(pair.Key is Transform))
					{
						CopyFields(pair.Key, pair.Value, typeof(Component), map, 0);
					}
				}
			}
			finally
			{
				Engine.deferring--;
			}
			Engine.RefreshTree(copy);
			return original is GameObject ? copy : (Object)map[original];
		}

		private static GameObject CopyTree(GameObject source, Transform parent, Dictionary<object, object> map)
		{
			GameObject copy = new GameObject(source.name);
			copy.activeFlag = source.activeFlag;
			copy.layer = source.layer;
			copy.tag = source.tag;
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.Attach(parent);
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components)
			{
				if (!(c is Transform) && !c.destroyed)
				{
					map[c] = copy.Attach(c.GetType());
				}
			}
			foreach (Transform child in source.transform.children)
			{
				CopyTree(child.gameObject, copy.transform, map);
			}
			return copy;
		}

		// Scripts: public or [SerializeField] fields, as Unity serializes them; engine classes: all their state.
		private static void CopyFields(object from, object to, Type stop, Dictionary<object, object> map, int depth)
		{
			for (Type t = from.GetType(); t != null && t != stop && t != typeof(object); t = t.BaseType)
			{
				bool engine = t.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					if (!engine && (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || !(f.IsPublic || f.IsDefined(typeof(SerializeField), true))))
					{
						continue;
					}
					object value;
					if (CopyValue(f.GetValue(from), f.FieldType, map, depth, out value))
					{
						f.SetValue(to, value);
					}
				}
			}
		}

		// False when Unity would not serialize the value (the copy keeps its own initial value).
		private static bool CopyValue(object v, Type declared, Dictionary<object, object> map, int depth, out object result)
		{
			result = v;
			if (declared.IsInterface || declared == typeof(object) || typeof(Delegate).IsAssignableFrom(declared))
			{
				return false;
			}
			// A null is copied as null here, unlike Unity, whose serializer turns a null string
			// into an empty one and a null field of a [Serializable] class into a new instance.
			if (v == null || declared.IsValueType || v is string)
			{
				return true;
			}
			if (v is Object)
			{
				object mapped;
				if (map.TryGetValue(v, out mapped))
				{
					result = mapped;
				}
				return true;
			}
			if (depth > 8)
			{
				return false;
			}
			Type t = v.GetType();
			// Arrays and lists nested inside one another are copied here, unlike Unity, which does
			// not serialize them, so in Unity such a field keeps the clone's initial value.
			if (t.IsArray)
			{
				Type e = t.GetElementType();
				Array a = (Array)v;
				if (a.Rank != 1)
				{
					return false;
				}
				Array n = Array.CreateInstance(e, a.Length);
				for (int i = 0; i < a.Length; i++)
				{
					object x;
					if (!CopyValue(a.GetValue(i), e, map, depth + 1, out x))
					{
						return false;
					}
					n.SetValue(x, i);
				}
				result = n;
				return true;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				Type e = t.GetGenericArguments()[0];
				IList n = (IList)Activator.CreateInstance(t);
				foreach (object item in (IList)v)
				{
					object x;
					if (!CopyValue(item, e, map, depth + 1, out x))
					{
						return false;
					}
					n.Add(x);
				}
				result = n;
				return true;
			}
			if (!t.IsDefined(typeof(SerializableAttribute), false) || (t.Namespace ?? "").StartsWith("System"))
			{
				return false;
			}
			object copy = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
				? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
			CopyFields(v, copy, null, map, depth + 1);
			result = copy;
			return true;
		}
	}
}

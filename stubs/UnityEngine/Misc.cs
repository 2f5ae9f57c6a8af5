// Stand-in for Unity's small types: Debug, Resources, TextAsset, attributes, enums and coroutine yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	// One line per message on Engine.Log; warnings and errors are prefixed.
	public static class Debug
	{
		public static void Log(object message)
		{
			Engine.Log.WriteLine(Text(message));
		}

		public static void LogWarning(object message)
		{
			Engine.Log.WriteLine("Warning: " + Text(message));
		}

		public static void LogError(object message)
		{
			Engine.Log.WriteLine("Error: " + Text(message));
		}

		private static string Text(object message)
		{
			return message == null ? "Null" : message.ToString();
		}
	}

	// Assets the host registers under a path, returned by LoadAll.
	public static class Resources
	{
		private static readonly Dictionary<string, List<Object>> assets = new Dictionary<string, List<Object>>();

		public static void Register(string path, params Object[] items)
		{
			List<Object> list;
			if (!assets.TryGetValue(path, out list))
			{
				assets[path] = list = new List<Object>();
			}
			list.AddRange(items);
		}

		public static Object[] LoadAll(string path)
		{
			List<Object> list;
			return assets.TryGetValue(path, out list) ? list.ToArray() : new Object[0];
		}

		internal static void Reset()
		{
			assets.Clear();
		}
	}

	public class TextAsset : Object
	{
		private readonly string content;

		public TextAsset(string text)
		{
			content = text;
		}

		public string text
		{
			get { return content; }
		}
	}

	public class ScriptableObject : Object
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}

	public sealed class ExecuteInEditMode : Attribute
	{
	}

	public enum SendMessageOptions
	{
		RequireReceiver,
		DontRequireReceiver
	}

	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public sealed class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
	}

	// A running coroutine and what it waits for (see Engine).
	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		internal readonly IEnumerator routine;
		internal bool done;
		internal int frame = -1;
		internal float resumeAt = -1f;
		internal bool endOfFrame;
		internal Coroutine child;
		internal Coroutine waiter;
		internal AsyncOperation operation;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			this.routine = routine;
		}
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow,
		Menu = 319
	}

	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese,
		Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian,
		Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish,
		Ukrainian, Vietnamese, Unknown
	}
}

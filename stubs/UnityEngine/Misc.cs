// Stand-in for Unity's small types: Debug, Resources, TextAsset, attributes, enums and coroutine yield instructions.
using System;
using System.Collections;

namespace UnityEngine
{
	// One line per message on Engine.Log; errors are prefixed.
	public static class Debug
	{
		public static void Log(object message)
		{
			Engine.Log.WriteLine(Text(message));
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

	// No assets are shipped: LoadAll finds none.
	public static class Resources
	{
		public static Object[] LoadAll(string path)
		{
			return new Object[0];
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

	public sealed class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame
	{
	}

	public sealed class AsyncOperation
	{
		public bool isDone { get; internal set; }
	}

	// A running coroutine and what it waits for (see Engine).
	public sealed class Coroutine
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

	// The keys src reads, with Unity's values.
	public enum KeyCode
	{
		None = 0, Escape = 27, Alpha1 = 49, H = 104, UpArrow = 273, RightArrow = 275, LeftArrow = 276, Menu = 319
	}

	// The languages src names; Unknown (the default value) stands for any other.
	public enum SystemLanguage
	{
		Unknown, English, Portuguese
	}
}

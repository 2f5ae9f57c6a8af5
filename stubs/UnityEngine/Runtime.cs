// Stand-in for Unity's Time, Input, Application, Screen, SystemInfo, QualitySettings and SleepTimeout, fed by Engine.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		internal static int frame;
		internal static float levelStart;

		public static float time { get; private set; }

		public static float deltaTime { get; private set; }

		public static float timeScale { get; set; } = 1f;

		public static float realtimeSinceStartup { get; private set; }

		public static float timeSinceLevelLoad
		{
			get { return time - levelStart; }
		}

		internal static void Advance(float dt)
		{
			frame++;
			realtimeSinceStartup += dt;
			deltaTime = dt * timeScale;
			time += deltaTime;
		}

		internal static void Reset()
		{
			frame = 0;
			levelStart = 0f;
			time = 0f;
			deltaTime = 0f;
			timeScale = 1f;
			realtimeSinceStartup = 0f;
		}
	}

	public static class Input
	{
		private static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
		private static readonly HashSet<KeyCode> up = new HashSet<KeyCode>();
		private static readonly HashSet<KeyCode> releaseNext = new HashSet<KeyCode>();

		public static Vector3 mousePosition { get; internal set; }

		public static Vector3 acceleration { get; internal set; }

		public static bool GetKeyDown(KeyCode key)
		{
			return down.Contains(key);
		}

		public static bool GetKeyUp(KeyCode key)
		{
			return up.Contains(key);
		}

		internal static void Press(KeyCode key)
		{
			down.Add(key);
		}

		internal static void Release(KeyCode key)
		{
			up.Add(key);
		}

		internal static void PressOnce(KeyCode key)
		{
			Press(key);
			releaseNext.Add(key);
		}

		// End of a frame: down/up flags go; keys pressed with PressOnce come up for the next frame.
		internal static void EndFrame()
		{
			down.Clear();
			up.Clear();
			foreach (KeyCode key in releaseNext)
			{
				Release(key);
			}
			releaseNext.Clear();
		}

		internal static void Reset()
		{
			down.Clear();
			up.Clear();
			releaseNext.Clear();
			mousePosition = Vector3.zero;
			acceleration = Vector3.zero;
		}
	}

	public static class Application
	{
		public static string loadedLevelName
		{
			get { return Engine.LoadedScene; }
		}

		public static SystemLanguage systemLanguage
		{
			// Always English here, unlike Unity, which reports the device's language.
			get { return SystemLanguage.English; }
		}

		public static string persistentDataPath
		{
			get
			{
				Directory.CreateDirectory(Engine.PersistentDataPath);
				return Engine.PersistentDataPath;
			}
		}

		// The scene is built at the end of the current frame.
		public static AsyncOperation LoadLevelAsync(string levelName)
		{
			return Engine.LoadLater(levelName);
		}

		public static void Quit()
		{
			Engine.QuitRequested = true;
			Debug.Log("Application.Quit");
		}

		public static void OpenURL(string url)
		{
			Debug.Log("OpenURL: " + url);
		}
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 800 by 480 here, unlike Unity, which reports the actual screen or window size.
		/// </summary>
		public static int width { get; } = 800;

		public static int height { get; } = 480;

		public static int sleepTimeout { get; set; }
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public static class SystemInfo
	{
		public static int systemMemorySize
		{
			// A fixed 1024 here, unlike Unity, which reports the device's memory in megabytes.
			get { return 1024; }
		}
	}

	public static class QualitySettings
	{
		// Rendering only: nothing to change here.
		public static void SetQualityLevel(int index, bool applyExpensiveChanges)
		{
		}
	}
}

// The start as a library: sets up the engine and scenes, runs typed commands and describes the screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;

public static class HostApp
{
	/// <summary>
	/// Frame length used for every Engine.Run and Engine.Step call in this class, so every command
	/// advances the game in fixed thirtieths of a second.
	/// </summary>
	public const float Step = 1f / 30f;
	// How far ahead of the main camera `show` looks, and how many world objects it lists.
	const float ShowDistance = 80f;
	const int ShowCount = 25;

	/// <summary>
	/// Set only by the `quit` command and cleared again by Setup.
	/// </summary>
	static bool quit;

	public static bool QuitRequested
	{
		// Program's read loop stops when either this host or the engine has asked to quit.
		get { return quit || Engine.QuitRequested; }
	}

	public static void Setup(string saveFolder)
	{
		quit = false;
		// The engine is reset and the scenes are registered before anything else, because
		// LoadScene("Loading") needs the builder registered under that name.
		Engine.Reset();
		Scenes.Register();
		// The save folder is made absolute and created (CreateDirectory does nothing if it
		// exists), and PersistentDataPath is set before the first scene loads so the scene's code
		// already sees it.
		string path = Path.GetFullPath(saveFolder);
		Directory.CreateDirectory(path);
		Engine.PersistentDataPath = path;
		Engine.LoadScene("Loading");
	}

	// Runs one command line; returns what it has to print (the screen for `show`, an error), or "".
	public static string Execute(string commandLine)
	{
		// A null separator array splits on any whitespace, and RemoveEmptyEntries drops the runs,
		// so "  click  Play   Button " gives ["click", "Play", "Button"] and rest becomes "Play
		// Button".
		string[] words = commandLine.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
		{
			return "";
		}
		string command = words[0].ToLowerInvariant();
		string rest = string.Join(" ", words.Skip(1));
		// Holds the parsed number for wait, hold, touch and tilt; for tilt it is the X
		// acceleration, not a time.
		float seconds = 0f;
		switch (command)
		{
			case "wait":
				if (words.Length != 2 || !TryNumber(words[1], out seconds))
				{
					return "usage: wait SECONDS";
				}
				Engine.Run(seconds, Step);
				return "";
			case "click":
			case "hold":
			{
				bool hold = command == "hold";
				// For hold the last word is the duration and the name is everything between, so
				// "hold Big Button 2" presses "Big Button" for 2 seconds.
				if (hold && (words.Length < 3 || !TryNumber(words[words.Length - 1], out seconds)))
				{
					return "usage: hold NAME SECONDS";
				}
				GameObject go;
				string error = Target(hold ? Middle(words) : rest, out go);
				if (error != null)
				{
					return error;
				}
				// Checked after the lookup, so a wrong name is reported before a blocked state.
				if (GameManager.BlockedInput)
				{
					return Blocked;
				}
				UICamera.Press(go);
				if (hold)
				{
					Engine.Run(seconds, Step);
				}
				else
				{
					Engine.Step(Step);
				}
				// After release one more frame runs, so whatever reacts to the release has run
				// before the next command.
				UICamera.Release(go);
				Engine.Step(Step);
				return "";
			}
			case "touch":
				if (words.Length != 3 || (words[1] != "left" && words[1] != "right") || !TryNumber(words[2], out seconds))
				{
					return "usage: touch left|right SECONDS";
				}
				return Touch(words[1] == "right", seconds);
			case "tilt":
				if (words.Length != 2 || !TryNumber(words[1], out seconds))
				{
					return "usage: tilt X";
				}
				// Only the X axis is set; the value stays in effect until the next tilt.
				Engine.SetAcceleration(new Vector3(seconds, 0f, 0f));
				return "";
			case "swipe":
			{
				// Read before the length check; this is safe because a nonempty command line
				// always gives at least one word.
				string dir = words[words.Length - 1];
				if (words.Length < 3 || (dir != "left" && dir != "right"))
				{
					return "usage: swipe NAME left|right";
				}
				GameObject go;
				string error = Target(Middle(words), out go);
				if (error != null)
				{
					return error;
				}
				FingerGestures.Swipe(go, dir == "left" ? FingerGestures.SwipeDirection.Left : FingerGestures.SwipeDirection.Right, new Vector2(Screen.width / 2f, Screen.height / 2f));
				Engine.Step(Step);
				return "";
			}
			case "key":
			{
				KeyCode key;
				// Enum.TryParse also accepts numeric strings, even ones matching no defined key,
				// so the int check rejects input like "27".
				if (words.Length != 2 || !Enum.TryParse(words[1], true, out key) || int.TryParse(words[1], out _))
				{
					return "usage: key KEYCODE (e.g. Escape, Menu, H, Alpha1)";
				}
				// Down in the first frame, up in the second.
				Engine.PressKey(key);
				Engine.Step(Step);
				Engine.Step(Step);
				return "";
			}
			case "pause":
			case "resume":
				// `pause` sends true and `resume` sends false to every object.
				Engine.SendToAll("OnApplicationPause", command == "pause");
				Engine.Step(Step);
				return "";
			case "show":
				return Show();
			case "quit":
				quit = true;
				return "";
			default:
				return "unknown command '" + words[0] + "' (wait, click, hold, touch, tilt, swipe, key, pause, resume, show, quit)";
		}
	}

	const string Blocked = "input is blocked now (the UI camera takes no touches)";

	/// <summary>
	/// Returns null when the object was found, otherwise the message to print.
	/// </summary>
	static string Target(string name, out GameObject go)
	{
		go = Engine.Find(name);
		return go == null ? "no active object named '" + name + "'" : null;
	}

	// The words between the command and the last one.
	static string Middle(string[] words)
	{
		// Takes Length - 2 words from index 1; for ["swipe", "A", "B", "left"] this gives "A B".
		// Callers require at least 3 words, so the result is never empty.
		return string.Join(" ", words.Skip(1).Take(words.Length - 2));
	}

	static bool TryNumber(string text, out float value)
	{
		// Parsed with the invariant culture, so "0.5" works and "0,5" does not. Accepted values
		// are -1000 to 100000 inclusive; NaN and infinities fail the comparisons.
		return float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value) && value >= -1000f && value <= 100000f;
	}

	// Holds the middle of that half of the screen; the touch area raycasts from its UI camera, so the point must hit its collider.
	static string Touch(bool right, float seconds)
	{
		UIGameTouchMode touch = (UIGameTouchMode)UnityEngine.Object.FindObjectOfType(typeof(UIGameTouchMode));
		if (touch == null)
		{
			return "no active touch area (UIGameTouchMode)";
		}
		if (GameManager.BlockedInput)
		{
			return Blocked;
		}
		// On an 800x600 screen, right gives (600, 300) and left gives (200, 300).
		Vector3 point = new Vector3(Screen.width * (right ? 0.75f : 0.25f), Screen.height * 0.5f, 0f);
		RaycastHit hit;
		// The first collider hit within 1000 units must be the touch area's own collider; any
		// collider in front of it makes the touch fail.
		if (touch.m_uiCamera == null || !Physics.Raycast(touch.m_uiCamera.ScreenPointToRay(point), out hit, 1000f) || hit.collider.gameObject != touch.gameObject)
		{
			return "the touch area does not take touches now (its collider is off or not under that point)";
		}
		// The mouse position is set before the press so the touch area reads that point.
		Engine.SetMousePosition(point);
		UICamera.Press(touch.gameObject);
		Engine.Run(seconds, Step);
		UICamera.Release(touch.gameObject);
		Engine.Step(Step);
		return "";
	}

	// Widgets shrunk away or moved outside the UI camera's view (closed tabs and popups) are not seen.
	static bool OnScreen(GameObject go, Camera uiCamera)
	{
		Vector3 scale = go.transform.lossyScale;
		// An x or y world scale below 0.1 counts as hidden whatever the camera sees.
		if (scale.x < 0.1f || scale.y < 0.1f)
		{
			return false;
		}
		if (uiCamera == null)
		{
			return true;
		}
		Vector3 d = go.transform.position - uiCamera.transform.position;
		float h = uiCamera.orthographicSize;
		// orthographicSize is half the view height in world units, and half the width is that
		// times the aspect ratio. For example, with h = 1 at 1024x768 the half width is 1.33, so a
		// centre at x = 1.5 is off screen. Only the object's centre is tested.
		return Mathf.Abs(d.x) <= h * Screen.width / Screen.height && Mathf.Abs(d.y) <= h;
	}

	// What the screen shows: open screens and popups, visible labels, and the world ahead of the main camera (nearest first).
	public static string Show()
	{
		// Inactive and destroyed objects are filtered out once; every section below uses this list
		// in scene order.
		List<GameObject> objects = Engine.SceneObjects().Where(go => go != null && go.activeInHierarchy).ToList();
		StringBuilder text = new StringBuilder();
		List<string> screens = objects.Where(go => go.GetComponent<UIScreen>() != null || go.GetComponent<UIPopUp>() != null
			|| go.GetComponent<UIPopup>() != null || go.GetComponent<UISplashScreen>() != null).Select(go => go.name).ToList();
		text.Append("screens: ").Append(screens.Count > 0 ? string.Join(", ", screens) : "(none)");
		// The first object carrying UICamera supplies the camera; if none exists, OnScreen falls
		// back to the scale test alone.
		Camera uiCamera = objects.Where(go => go.GetComponent<UICamera>() != null).Select(go => go.GetComponent<Camera>()).FirstOrDefault();
		text.Append("\nlabels:");
		foreach (GameObject go in objects)
		{
			UILabel label = go.GetComponent<UILabel>();
			if (label != null && label.enabled && label.alpha > 0f && OnScreen(go, uiCamera) && !string.IsNullOrEmpty(label.text))
			{
				text.Append("\n  ").Append(go.name).Append(": ").Append(label.text.Replace("\n", " / "));
			}
		}
		List<string> sprites = objects.Select(go => go.GetComponent<UISprite>()).Where(s => s != null && s.enabled && s.alpha > 0f && OnScreen(s.gameObject, uiCamera)).Select(s => s.name).ToList();
		if (sprites.Count > 0)
		{
			text.Append("\nsprites: ").Append(string.Join(", ", sprites));
		}
		// A slider wins over a filled sprite on the same object; values are printed with two
		// decimals.
		List<string> bars = objects.Where(go => OnScreen(go, uiCamera)).Select(go => go.GetComponent<UISlider>() != null ? go.name + "=" + go.GetComponent<UISlider>().sliderValue.ToString("0.00", CultureInfo.InvariantCulture)
			: go.GetComponent<UIFilledSprite>() != null ? go.name + "=" + go.GetComponent<UIFilledSprite>().fillAmount.ToString("0.00", CultureInfo.InvariantCulture) : null).Where(b => b != null).ToList();
		if (bars.Count > 0)
		{
			text.Append("\nbars: ").Append(string.Join(", ", bars));
		}
		List<string> sounds = objects.Select(go => go.GetComponent<AudioSource>()).Where(a => a != null && a.isPlaying && a.clip != null && a.volume > 0f)
			.Select(a => a.clip.name).ToList();
		if (sounds.Count > 0)
		{
			text.Append("\nplaying: ").Append(string.Join(", ", sounds));
		}
		Camera cam = GameWorld.MainCamera;
		// The world section appears only in the Game scene with a main camera.
		if (cam != null && Engine.LoadedScene == "Game")
		{
			Vector3 eye = cam.transform.position;
			Vector3 forward = cam.transform.forward;
			// Skips UI, View and Border layers and needs an enabled collider or a renderer. A
			// positive dot product means in front of the camera; the nearest 25 objects within 80
			// units are kept.
			var ahead = objects.Where(go => go.layer != GameWorld.UILayer && go.layer != GameWorld.ViewLayer && go.layer != GameWorld.BorderLayer
					&& (HasEnabledCollider(go) || go.GetComponent<Renderer>() != null))
				.Select(go => new { go, d = go.transform.position - eye })
				.Where(o => Vector3.Dot(o.d, forward) > 0f && o.d.magnitude <= ShowDistance)
				.OrderBy(o => o.d.magnitude).Take(ShowCount);
			text.Append("\nworld ahead:");
			foreach (var o in ahead)
			{
				Vector3 p = o.go.transform.position;
				text.Append("\n  ").Append(o.go.name.Replace("(Clone)", "")).Append(string.Format(CultureInfo.InvariantCulture, " ({0:0.0}, {1:0.0}, {2:0.0})", p.x, p.y, p.z));
			}
		}
		return text.ToString();
	}

	static bool HasEnabledCollider(GameObject go)
	{
		Collider c = go.GetComponent<Collider>();
		return c != null && c.enabled;
	}
}

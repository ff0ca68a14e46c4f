// Stand-in for the Unity engine (not Unity): input, time, logs, levels, saved prefs and the frame loop.
// The host (example/, tests/) sets the input and the screen, runs frames and loads the level asked for.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum KeyCode { None, Escape = 27 }

	public struct Touch {
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input {
		public static List<Touch> touches = new List<Touch>();
		public static KeyCode keyDown;
		public static int touchCount { get { return touches.Count; } }
		public static Touch GetTouch(int index) { return touches[index]; }
		public static bool GetKeyDown(KeyCode key) { return keyDown == key; }
	}

	public static class Screen {
		public static int width = 800, height = 480;
	}

	public static class Time {
		public static float time, deltaTime = 0.02f;
	}

	public static class Debug {
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}

	public static class Application {
		public static int requestedLevel = -1;
		public static void LoadLevel(int index) { requestedLevel = index; }
	}

	// Kept as key=value lines in a plain text file, written on each change.
	public static class PlayerPrefs {
		public static string path = "PlayerPrefs.txt";
		static string loaded;
		static Dictionary<string, string> prefs;

		static Dictionary<string, string> Prefs() {
			if (loaded != path) {
				loaded = path;
				prefs = new Dictionary<string, string>();
				if (File.Exists(path))
					foreach (string line in File.ReadAllLines(path)) {
						int eq = line.IndexOf('=');
						if (eq >= 0) prefs[line.Substring(0, eq)] = line.Substring(eq + 1);
					}
			}
			return prefs;
		}

		public static string GetString(string key, string defaultValue) { return Prefs().TryGetValue(key, out string v) ? v : defaultValue; }
		public static int GetInt(string key, int defaultValue) { return int.TryParse(GetString(key, null), out int v) ? v : defaultValue; }
		public static void SetInt(string key, int value) { SetString(key, "" + value); }
		public static void SetString(string key, string value) {
			Prefs()[key] = value;
			File.WriteAllLines(path, prefs.Select(p => p.Key + "=" + p.Value));
		}
	}

	// Unity's player loop: Awake once on active objects, Start once on enabled scripts, then FixedUpdate
	// and Update, the timed invokes and destroys; then time advances and the input of the frame is spent.
	public static class Engine {
		internal class Invocation {
			public MonoBehaviour target;
			public string method;
			public float next, rate;
		}
		internal static List<Invocation> invokes = new List<Invocation>();
		internal static List<Tuple<Object, float>> destroys = new List<Tuple<Object, float>>();
		static HashSet<MonoBehaviour> awoken = new HashSet<MonoBehaviour>(), started = new HashSet<MonoBehaviour>();

		public static void Frame() {
			List<MonoBehaviour> all = GameObject.scene.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
			foreach (MonoBehaviour b in all)
				if (b && b.gameObject.activeInHierarchy && awoken.Add(b)) b.Call("Awake");
			Func<MonoBehaviour, bool> runs = b => b && b.enabled && b.gameObject.activeInHierarchy;
			foreach (MonoBehaviour b in all.Where(runs))
				if (started.Add(b)) b.Call("Start");
			foreach (MonoBehaviour b in all.Where(runs)) b.Call("FixedUpdate");
			foreach (MonoBehaviour b in all.Where(runs)) b.Call("Update");
			foreach (Invocation i in invokes.ToArray())
				if (invokes.Contains(i) && i.target && i.next <= Time.time) {
					i.next += i.rate;
					i.target.Call(i.method);
				}
			foreach (Tuple<Object, float> d in destroys.ToArray())
				if (d.Item2 <= Time.time) {
					destroys.Remove(d);
					d.Item1.Kill();
				}
			Time.time += Time.deltaTime;
			Input.keyDown = KeyCode.None;
			Input.touches.RemoveAll(t => t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled);
			for (int i = 0; i < Input.touches.Count; i++) {
				Touch t = Input.touches[i];
				t.phase = TouchPhase.Stationary;
				Input.touches[i] = t;
			}
		}

		// Ends the loaded level: every object of the scene is destroyed.
		public static void Unload() {
			foreach (GameObject g in GameObject.scene.ToArray()) g.Kill();
			invokes.Clear();
			destroys.Clear();
			awoken.Clear();
			started.Clear();
		}
	}
}

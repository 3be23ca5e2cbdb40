// Stand-in for the game engine's script API (UnityEngine), not the engine: the frame loop, time,
// input, levels, GUI and saved preferences. Engine is the host's side: a host program (the
// example, the tests) calls Frame once a frame and prints the log.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Engine
	{
		// What a player would see or hear, a line each, as it happens.
		public static readonly List<string> log = new List<string>();
		internal static readonly List<(float due, MonoBehaviour owner, string method)> invokes = new List<(float, MonoBehaviour, string)>();
		internal static readonly List<(float due, MonoBehaviour owner, IEnumerator routine)> routines = new List<(float, MonoBehaviour, IEnumerator)>();
		internal static readonly List<(float due, GameObject target)> destroys = new List<(float, GameObject)>();
		static double clock;

		internal static void Log(string line) => log.Add(line);

		// An empty scene at time zero, for a new run.
		public static void Reset()
		{
			GameObject.scene.Clear();
			invokes.Clear();
			routines.Clear();
			destroys.Clear();
			log.Clear();
			PlayerPrefs.ints.Clear();
			clock = Time.time = Time.frameCount = 0;
			Time.timeScale = 1;
			Input.Hold();
			Input.Hold();
			Application.quit = false;
			Application.next = -1;
		}

		// One frame with these keys and buttons held: Start, then FixedUpdate and a physics step of
		// 0.02 s times timeScale, Update, LateUpdate, OnGUI, due Invokes and coroutines, destroys
		// and a level load.
		public static void Frame(params string[] held)
		{
			Time.frameCount++;
			Input.Hold(held);
			foreach (MonoBehaviour behaviour in Live<MonoBehaviour>().Where(b => !b.started))
			{
				behaviour.started = true;
				behaviour.Call("Start");
			}
			if (Time.timeScale > 0)
			{
				Each("FixedUpdate");
				float step = 0.02f * Time.timeScale;
				foreach (Rigidbody body in Live<Rigidbody>()) body.position += body.velocity * step;
				clock += step;
				Time.time = (float)clock;
			}
			Each("Update");
			Each("LateUpdate");
			GUI.drawn.Clear();
			Each("OnGUI");
			foreach (var i in invokes.Where(i => i.due <= Time.time).ToList())
			{
				invokes.Remove(i);
				if (i.owner) i.owner.Call(i.method);
			}
			foreach (var r in routines.Where(r => r.due <= Time.time).ToList())
			{
				routines.Remove(r);
				if (r.owner) Resume(r.owner, r.routine);
			}
			foreach (var d in destroys.Where(d => d.due <= Time.time).ToList())
			{
				destroys.Remove(d);
				if (d.target) Log("Destroy " + d.target.name);
				Remove(d.target);
			}
			if (Application.next >= 0) Application.Load();
		}

		internal static List<T> Live<T>() => GameObject.scene.ToList().SelectMany(g => g.components).OfType<T>().ToList();

		static void Each(string method)
		{
			foreach (MonoBehaviour behaviour in Live<MonoBehaviour>())
				if (behaviour.started && behaviour.enabled && behaviour.gameObject.active) behaviour.Call(method);
		}

		// Runs the coroutine to its next yield; a WaitForSeconds sets when it goes on.
		internal static void Resume(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine.MoveNext()) routines.Add((Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0), owner, routine));
		}

		internal static void Remove(GameObject target)
		{
			target.transform.parent = null;
			foreach (Transform t in target.Tree())
			{
				t.gameObject.destroyed = true;
				GameObject.scene.Remove(t.gameObject);
			}
		}
	}

	public static class Time
	{
		public static float time;
		public static float timeScale = 1;
		public static int frameCount;
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) => this.seconds = seconds;
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public enum KeyCode { Space, Escape, E, R, T }

	// Keys and buttons are names held or not: a KeyCode by its name, a button by its own.
	public static class Input
	{
		static HashSet<string> now = new HashSet<string>(), before = now;

		internal static void Hold(params string[] held)
		{
			before = now;
			now = new HashSet<string>(held);
		}

		public static bool GetKeyDown(KeyCode key) => GetButtonDown(key.ToString());
		public static bool GetButtonDown(string buttonName) => now.Contains(buttonName) && !before.Contains(buttonName);
		public static bool GetButton(string buttonName) => now.Contains(buttonName);
		public static bool GetButtonUp(string buttonName) => before.Contains(buttonName) && !now.Contains(buttonName);
	}

	public static class Application
	{
		// Host side: the level names by index, and what makes a level's objects once it is loaded.
		public static string[] levels = new string[0];
		public static Action<int> onLevelLoaded;
		public static int loadedLevel;
		public static string loadedLevelName;
		public static bool quit;
		internal static int next = -1;

		public static void LoadLevel(int index) => next = index;

		public static void Quit()
		{
			quit = true;
			Engine.Log("Quit");
		}

		// At the end of the frame: all but the objects kept through loads go, then the level is made.
		internal static void Load()
		{
			loadedLevel = next;
			loadedLevelName = levels[next];
			next = -1;
			foreach (GameObject g in GameObject.scene.ToList())
				if (!g.transform.root.gameObject.kept) Engine.Remove(g);
			Engine.Log("LoadLevel " + loadedLevel + " " + loadedLevelName);
			onLevelLoaded?.Invoke(loadedLevel);
		}
	}

	public static class Screen
	{
		public static int width = 800, height = 600;
		public static bool lockCursor;
	}

	public static class GUI
	{
		public static GUISkin skin;
		// What OnGUI drew on the last frame.
		public static readonly List<string> drawn = new List<string>();

		public static void Label(Rect position, string text) => drawn.Add("Label " + position + " " + text);

		public static void DrawTexture(Rect position, Texture image) => drawn.Add("DrawTexture " + position + " " + image?.name);
	}

	// Kept in memory for the run.
	public static class PlayerPrefs
	{
		internal static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

		public static void SetInt(string key, int value)
		{
			ints[key] = value;
			Engine.Log("PlayerPrefs " + key + " = " + value);
		}

		public static int GetInt(string key) => ints.TryGetValue(key, out int value) ? value : 0;
	}
}

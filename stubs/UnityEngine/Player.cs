// Stand-in for the engine host's frame loop and its static services: Player (stand-in only: the host and
// the tests drive frames with it), Time, Input and Touch, Screen, Application, Debug, Resources, TextAsset,
// WWW, Gizmos (records nothing: there is no editor here).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Player
	{
		public const float FrameTime = 1f / 30f;

		public static int Frame { get; private set; }

		// One frame: clocks, Start, Update, contacts, coroutines, animator and audio clocks, due destroys,
		// pending scene loads.
		public static void Step(float dt)
		{
			Frame++;
			Time.unscaledDeltaTime = dt;
			Time.deltaTime = dt * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.realtimeSinceStartup += dt;
			MonoBehaviour[] behaviours = Engine.components.OfType<MonoBehaviour>().ToArray();
			foreach (MonoBehaviour m in behaviours)
			{
				if (!m.destroyed && m.live && !m.started)
				{
					m.started = true;
					Engine.Send(m, "Start");
				}
			}
			foreach (MonoBehaviour m in behaviours)
			{
				if (!m.destroyed && m.live && m.started) Engine.Send(m, "Update");
			}
			Physics2D.Contacts();
			Engine.RunCoroutines();
			foreach (Animator a in Engine.components.OfType<Animator>().ToArray())
			{
				if (a.live) a.Tick(Time.deltaTime);
			}
			foreach (AudioSource s in Engine.components.OfType<AudioSource>().ToArray())
			{
				if (s.live) s.Tick(dt);
			}
			Engine.RunDueDestroys();
			SceneManager.ProcessPending();
		}

		public static void Run(float seconds)
		{
			for (float t = 0; t < seconds - 1e-4f; t += FrameTime) Step(FrameTime);
		}

		// Back to a new start: every object destroyed, clocks, scenes, touches, screen and registries reset.
		public static void Reset()
		{
			foreach (GameObject go in Engine.objects.ToArray())
			{
				if (go && go.transform.parent == null) Engine.DestroyNow(go);
			}
			Engine.objects.Clear();
			Engine.components.Clear();
			Engine.coroutines.Clear();
			Engine.pendingDestroys.Clear();
			Engine.deferDepth = 0;
			Engine.buildingScene = null;
			SceneManager.Reset();
			Physics2D.Contacts();
			Frame = 0;
			Time.time = Time.deltaTime = Time.unscaledDeltaTime = Time.realtimeSinceStartup = 0;
			Time.timeScale = 1;
			Input.touches = new Touch[0];
			Screen.SetResolution(1024, 768, false);
			Resources.registered.Clear();
		}
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
		public static float timeScale { get; set; } = 1;
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
		public int fingerId { get; set; }
	}

	public static class Input
	{
		// Set by the host (stand-in only): the fingers now on the screen; none means no finger down.
		public static Touch[] touches { get; set; } = new Touch[0];
	}

	public static class Screen
	{
		public static int width { get; private set; } = 1024;
		public static int height { get; private set; } = 768;

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			Screen.width = width;
			Screen.height = height;
		}
	}

	public static class Application
	{
		public static bool isPlaying { get { return true; } }
		public static string identifier { get { return "com.example.game"; } }

		// Where saves go (stand-in only: settable, so a test or the host can point it elsewhere).
		public static string persistentDataPath { get; set; } =
			Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "com.example.game");

		// The last address handed to the phone's browser or store (stand-in only).
		public static string lastOpenedURL { get; private set; }

		public static void OpenURL(string url)
		{
			lastOpenedURL = url;
			Console.WriteLine("[Application] OpenURL " + url);
		}
	}

	public enum LogType { Error, Assert, Warning, Log, Exception }

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
		public static void LogException(Exception exception) { Console.WriteLine("Exception: " + exception); }
	}

	public class TextAsset : Object
	{
		public TextAsset(string text) { this.text = text; }

		public string text { get; private set; }
	}

	public static class Resources
	{
		internal static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();

		// Stand-in only: the host registers a prefab under a path. It becomes an asset: never awake, in no scene.
		public static void Register(string path, GameObject prefab)
		{
			prefab.isAsset = true;
			prefab.sceneData = null;
			registered[path] = prefab;
		}

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

		// Registered prefabs, or text files shipped in the Resources folder beside the program.
		public static Object Load(string path, Type type)
		{
			Object found;
			if (registered.TryGetValue(path, out found)) return type.IsInstanceOfType(found) ? found : null;
			string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? string.Empty);
			string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
			if (file == null || !type.IsAssignableFrom(typeof(TextAsset))) return null;
			return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
		}

		public static Object[] FindObjectsOfTypeAll(Type type)
		{
			var all = type.IsAssignableFrom(typeof(GameObject))
				? Engine.objects.Where(g => !g.destroyed).Cast<object>()
				: Engine.components.Where(c => !c.destroyed && type.IsInstanceOfType(c)).Cast<object>();
			object[] found = all.ToArray();
			Array result = Array.CreateInstance(type, found.Length);
			Array.Copy(found, result, found.Length);
			return (Object[])result;
		}
	}

	public class WWW
	{
		public static string EscapeURL(string s) { return Uri.EscapeDataString(s).Replace("%20", "+"); }
	}

	public static class Gizmos
	{
		public static Color color { get; set; }
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
		public static void DrawCube(Vector3 center, Vector3 size) { }
	}
}

// Stand-in for the engine's scene manager. Scenes are not files here: the host builds a scene's objects in
// the sceneLoaded event, and Awake/OnEnable of what it builds run once the handler returns. Loads and
// unloads happen in the frame loop, after the caller's frame.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
	}
}

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	public struct Scene
	{
		internal readonly SceneData data;

		internal Scene(SceneData data) { this.data = data; }

		public string name { get { return data == null ? null : data.name; } }

		public GameObject[] GetRootGameObjects()
		{
			SceneData d = data;
			return Engine.objects.Where(g => g.transform.parent == null && g.sceneData == d).ToArray();
		}
	}

	public static class SceneManager
	{
		private sealed class Request
		{
			internal string name;
			internal LoadSceneMode mode;
			internal bool unload;
			internal AsyncOperation operation;
		}

		private static readonly List<Request> _pending = new List<Request>();

		public static event Action<Scene, LoadSceneMode> sceneLoaded;

		public static Scene GetActiveScene() { return new Scene(Engine.activeScene); }

		public static void LoadScene(string sceneName) { LoadSceneAsync(sceneName, LoadSceneMode.Single); }

		public static void LoadScene(string sceneName, LoadSceneMode mode) { LoadSceneAsync(sceneName, mode); }

		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
		{
			var r = new Request { name = sceneName, mode = mode, operation = new AsyncOperation() };
			_pending.Add(r);
			return r.operation;
		}

		public static AsyncOperation UnloadSceneAsync(string sceneName)
		{
			var r = new Request { name = sceneName, unload = true, operation = new AsyncOperation() };
			_pending.Add(r);
			return r.operation;
		}

		internal static void ProcessPending()
		{
			Request[] requests = _pending.ToArray();
			_pending.Clear();
			foreach (Request r in requests)
			{
				if (r.unload) Unload(r.name);
				else Load(r.name, r.mode);
				r.operation.isDone = true;
			}
		}

		private static void Load(string name, LoadSceneMode mode)
		{
			if (mode == LoadSceneMode.Single)
			{
				foreach (GameObject go in Engine.objects.ToArray())
				{
					if (go && go.transform.parent == null && go.sceneData != Engine.dontDestroyScene && !go.isAsset) Engine.DestroyNow(go);
				}
				Engine.loadedScenes.Clear();
			}
			// Any name gives a new, empty scene here, whose objects the sceneLoaded handlers
			// build; Unity logs an error and loads nothing for a name that is not in the build
			// settings.
			var scene = new SceneData(name);
			Engine.loadedScenes.Add(scene);
			if (mode == LoadSceneMode.Single) Engine.activeScene = scene;
			Engine.buildingScene = scene;
			Engine.deferDepth++;
			try
			{
				if (sceneLoaded != null) sceneLoaded(new Scene(scene), mode);
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
			finally
			{
				Engine.deferDepth--;
				Engine.buildingScene = null;
			}
			Engine.RefreshAll();
		}

		private static void Unload(string name)
		{
			SceneData scene = Engine.loadedScenes.FirstOrDefault(s => s.name == name);
			if (scene == null) return;
			foreach (GameObject go in new Scene(scene).GetRootGameObjects()) Engine.DestroyNow(go);
			Engine.loadedScenes.Remove(scene);
			if (Engine.activeScene == scene) Engine.activeScene = Engine.loadedScenes.FirstOrDefault() ?? new SceneData(string.Empty);
		}

		internal static void Reset()
		{
			_pending.Clear();
			sceneLoaded = null;
			Engine.loadedScenes.Clear();
			Engine.activeScene = new SceneData(string.Empty);
		}
	}
}

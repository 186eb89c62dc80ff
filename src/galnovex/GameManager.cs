/*
 * The program's start, living in the initializing scene and kept across scenes. It creates the
 * game's systems, loads the save, counts the launch, starts the states and updates them every frame.
 * The states load their scenes through it, behind the preloader they ask for.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace galnovex
{
	public class GameManager : MonoBehaviour
	{
		[SerializeField] private Preloader _preloader;

		public Preloader Preloader
		{
			get { return _preloader; }
		}

		private void Awake()
		{
			Game.Set.Manager = this;
			DontDestroyOnLoad(gameObject);

			Game.Set.States = new StateManager();

			Game.Set.UserPref = new UserPref();
			Game.UserPref.Init();
			Game.UserPref.Data.playCount += 1;
			Game.UserPref.Save();

			Game.Set.Localization = new Localization();
			Game.Localization.Setup(((Localization.Language)Game.UserPref.Data.curLang).ToString());

			Game.Set.Config = new Config();
			Game.Set.Events = new Events();
			Game.Set.Analytics = gameObject.AddComponent<Analytics>();
			Game.Set.Purchaser = new Purchaser();

			Singleton<Advertising>.Instance.Init();
			Singleton<GiftManager>.Instance.Init();

			Game.States.Init();
		}

		private void Update()
		{
			Game.States.Update();
		}

		private void OnDestroy()
		{
			if (Game.Manager == this)
			{
				Game.Set.Manager = null;
			}
		}

		public void LoadScene(States state, PreloaderType preloader, Func<IEnumerator> onLoad = null)
		{
			StartCoroutine(LoadSceneRoutine(state, preloader, onLoad));
		}

		private IEnumerator LoadSceneRoutine(States state, PreloaderType preloader, Func<IEnumerator> onLoad)
		{
			Debug.Log("[GameManager] Load scene: " + state);

			_preloader.Activate(preloader);

			yield return SceneManager.LoadSceneAsync(state.ToString());

			if (onLoad != null)
			{
				yield return onLoad();
			}

			_preloader.Hide();
		}

		public IEnumerator AddScene(string scene, Action<string> onLoad)
		{
			Debug.Log("[GameManager] Add scene: " + scene);

			yield return SceneManager.LoadSceneAsync(scene, LoadSceneMode.Additive);

			onLoad(scene);
		}

		public void UnloadScene(string scene)
		{
			Debug.Log("[GameManager] Unload scene: " + scene);

			SceneManager.UnloadSceneAsync(scene);
		}
	}
}

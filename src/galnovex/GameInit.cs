/*
 * Starts the game from whichever scene Unity opens first. A second copy removes itself once a game
 * manager exists. Otherwise every other root object is destroyed and the initializing scene is
 * loaded, unless that scene is already active.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace galnovex
{
	public class GameInit : MonoBehaviour
	{
		private void Awake()
		{
			// A manager that already exists means this object is a duplicate and must not start
			// the game again.
			if (Game.Manager != null)
			{
				// we are at main game scene and already initialized
				DestroyImmediate(gameObject);
			}
			else
			{
				string scene = SceneManager.GetActiveScene().name;
				Debug.Log("[GameInit] - Start From: " + scene);

				// run from initializing scene
				if (scene == States.Initializing.ToString()) return;
				Debug.Log("[GameInit] - Load Init Level: " + States.Initializing);

				// start init from other scene
				// unload other scenes
				Transform root = transform;
				var list = FindObjectsOfType<Transform>().Where(t => t.parent == null && t != root).ToList();
				foreach (var transform in list)
				{
					DestroyImmediate(transform.gameObject);
				}

				SceneManager.LoadScene(States.Initializing.ToString());
			}
		}
	}
}

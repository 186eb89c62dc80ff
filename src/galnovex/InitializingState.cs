/*
 * First state after startup. It loads the initializing scene only if that scene is not already
 * active, then hands over to the logo state.
 */
using UnityEngine.SceneManagement;

namespace galnovex
{
	public class InitializingState : IState
	{
		public States Type
		{
			get { return States.Initializing; }
		}

		public void Active()
		{
			string scene = SceneManager.GetActiveScene().name;
			if (scene != States.Initializing.ToString())
			{
				Game.Manager.LoadScene(States.Initializing, PreloaderType.None);
			}

			// The handover happens in this same call, right after the load request.
			LogoState state = new LogoState();
			Game.States.SetActiveState(state);
		}

		public void Deactive() { }

		public void Update() { }

        public bool InPause()
        {
            return false;
        }
	}
}

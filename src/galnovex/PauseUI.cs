/*
 * Pause menu buttons. Both restore time scale 1, then either return to the menu with a preloader
 * or unpause the space root.
 */
using UnityEngine;

namespace galnovex
{
    public class PauseUI : MonoBehaviour
    {
		public void OnBack()
		{
			Time.timeScale = 1;
			Game.States.SetActiveState(new MenuState(true));
		}

        public void OnUnPause()
        {
            Time.timeScale = 1;
            Game.SpaceRoot.UnPause();
        }
    }
}

/*
 * Game state for one chosen level. Activating it loads the game scene behind the main preloader,
 * then asks the space root to set up the stored level. Paused is only a flag, and InPause reads
 * it.
 */
using System.Collections;
using UnityEngine.SceneManagement;

namespace galnovex
{
	public class GameState : IState
	{
		private bool _paused;
		private int _curLevel;

		public bool Paused
        {
			get{ return _paused; }
			set{ _paused = value; }
        }

		public GameState(int level)
		{
			_curLevel = level;
		}
		
		public States Type
		{
			get { return States.Game; }
		}
		
		public void Active()
		{
			Game.Manager.LoadScene(States.Game, PreloaderType.Main, OnLoad);
		}
		
		private IEnumerator OnLoad()
		{
			yield return Game.SpaceRoot.SetLevel(_curLevel);
		}
		
		public void Deactive()
		{
		}
		
		public void Update()
		{
		}

        public bool InPause()
        {
            return _paused;
        }
	}
}

/*
 * Menu state that loads the menu scene. It shows the main preloader only when built with
 * showPreloading true, as after the logo or from pause; otherwise there is no preloader.
 */
namespace galnovex
{
	public class MenuState : IState
	{
		private bool _showPreloading;

		public MenuState(bool showPreloading = false)
		{
			_showPreloading = showPreloading;
		}

		public States Type
		{
			get { return States.Menu; }
		}

		public void Active()
		{
			PreloaderType screen = _showPreloading ? PreloaderType.Main : PreloaderType.None;
			Game.Manager.LoadScene(States.Menu, screen);
		}
		
		public void Deactive() { }

		public void Update() { }

        public bool InPause()
        {
            return false;
        }
	}
}

/*
 * State that only loads the logo scene without a preloader; LogoRoot in that scene moves on to the
 * menu.
 */
namespace galnovex
{
	public class LogoState : IState
	{
		public States Type
		{
			get { return States.Logo; }
		}

		public void Active()
		{
			Game.Manager.LoadScene(States.Logo, PreloaderType.None);
		}
		
		public void Deactive() { }

		public void Update() { }

        public bool InPause()
        {
            return false;
        }
	}
}

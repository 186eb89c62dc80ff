namespace galnovex
{
	// The game's states, named as the scenes they load.
	public enum States
	{
		Initializing,
		Logo,
		Menu,
		Game
	}

	public enum PreloaderType
	{
		None,
		Main,
		Fade
	}

	public interface IState
	{
		States Type { get; }

		void Active();

		void Deactive();

		void Update();

		bool InPause();
	}

	public enum Levels
	{
		Level1 = 1,
		Level2,
		Level3,
		Level4,
		Level5,
		Level6
	}
}

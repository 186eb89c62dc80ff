/*
 * Access point to the game's systems and to the roots of the loaded scenes. Whatever registers
 * itself does so through Game.Set; the getters read what was registered there.
 */
using UnityEngine;

namespace galnovex
{
	public static class Game
	{
		public static class Set
		{
			public static GameManager Manager;
			public static StateManager States;
			public static UserPref UserPref;
			public static Localization Localization;
			public static Config Config;
			public static Events Events;
			public static Analytics Analytics;
			public static Purchaser Purchaser;
			public static SpaceRoot SpaceRoot;
			public static MenuRoot MenuRoot;
			public static LogoRoot LogoRoot;
			public static SoundManager Sound;
			public static MusicManager Music;
		}

		private static States _currentState;

		public static GameManager Manager { get { return Set.Manager; } }

		public static StateManager States { get { return Set.States; } }

		public static UserPref UserPref { get { return Set.UserPref; } }

		public static Localization Localization { get { return Set.Localization; } }

		public static Config Config { get { return Set.Config; } }

		public static Events Events { get { return Set.Events; } }

		public static Analytics Analytics { get { return Set.Analytics; } }

		public static Advertising Advertising { get { return Singleton<Advertising>.Instance; } }

		public static Purchaser Purchaser { get { return Set.Purchaser; } }

		// Only a purchase that the store reports as owned unlocks the full game.
		public static bool IsUnlocked { get { return AppStore.Billing.IsOwned(Purchaser.FullVersionId); } }

		public static SpaceRoot SpaceRoot { get { return Set.SpaceRoot; } }

		public static MenuRoot MenuRoot { get { return Set.MenuRoot; } }

		public static SoundManager Sound { get { return Set.Sound; } }

		public static MusicManager Music { get { return Set.Music; } }

		public static States CurrentState
		{
			get { return _currentState; }
			set { _currentState = value; }
		}

		public static void Play2dSound(AudioClip clip)
		{
			Sound.Play(clip);
		}
	}
}

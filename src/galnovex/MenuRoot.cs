/*
 * Menu scene root. Awake registers it, opens the level choice page and starts music. Start marks
 * the menu as the current state, and OnDestroy clears the registration.
 */
using UnityEngine;

namespace galnovex
{
	public class MenuRoot : MonoBehaviour
	{

		[SerializeField] private MainMenuPages _pages;

		public MainMenuPages Pages
		{
			get { return _pages; }
		}

		private void Awake()
		{
			Game.Set.MenuRoot = this;
			Pages.ChooseLevel.Open();
			Game.Music.PlayMusic();
		}

		private void Start()
		{
			Game.CurrentState = States.Menu;
		}

		private void Update() { }

		private void OnDestroy()
		{
			Game.Set.MenuRoot = null;
		}

		public void StartGame()
		{
		}
	}

}

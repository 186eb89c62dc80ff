/*
 * Holds the menu's popup window and its three pages, all set in the inspector. Other code reaches
 * the pages through Game.MenuRoot.Pages.
 */
using UnityEngine;

namespace galnovex
{
	public class MainMenuPages : MonoBehaviour
	{
		[SerializeField] private PopupWindow _window;
		[SerializeField] private ChooseLevelPage _chooseLevelPage;
		[SerializeField] private ParentPage _parentPage;
		[SerializeField] private LanguagePage _languagePage;

		public ChooseLevelPage ChooseLevel { get { return _chooseLevelPage; } }
		public ParentPage Parent { get { return _parentPage; } }
		public LanguagePage Language { get { return _languagePage; } }

		public PopupWindow Window { get { return _window; } }
	}
}

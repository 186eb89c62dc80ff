using UnityEngine;
using UnityEngine.UI;

namespace galnovex
{
	public class ParentPage : PopupPage
	{
		[SerializeField] private Toggle _disablePuzzleToggle;
		[SerializeField] private Toggle _easeModeToggle;
		[SerializeField] private Transform _unlockButton;
		[SerializeField] private Image _languageFlag;
		[SerializeField] private Sprite[] _languages = new Sprite[8];
		
		private void OnEnable()
		{
			// language flag
			int curLang = Game.UserPref.Data.curLang;
			if (_languageFlag != null && curLang >= 0)
			{
				_languageFlag.sprite = _languages[curLang];
			}
			
			_disablePuzzleToggle.isOn = Game.UserPref.Data.skipPuzzle;
			// unlock state
			bool unlocked = Game.IsUnlocked;
			_unlockButton.gameObject.SetActive(!unlocked);
			// magnet state
			_easeModeToggle.isOn = Game.UserPref.Data.liteDrag;
		}

		public void OnBack()
		{
			GoBack();
		}

		public void OnLanguage()
		{
			Game.MenuRoot.Pages.Language.Open();
		}

		public void PuzzleModeSwitch(bool flag)
		{
			Game.UserPref.Data.skipPuzzle = flag;
		}

		public void UseMagnetSwitch(bool flag)
		{
			Game.UserPref.Data.liteDrag = flag;
		}

		public void OnRate()
		{
			Game.Analytics.LogEvent("Marketing", "Rate clicked", string.Empty, 0);
			#if UNITY_ANDROID
			Application.OpenURL ("market://details?id=" + Application.identifier);
			#elif UNITY_IPHONE
			Application.OpenURL(string.Format("itms-apps://itunes.apple.com/{0}/app/{1}?action=write-review", "ru", "idAPP_STORE_ID"));
			#endif
		}

		public void OnUnlock()
		{
			Game.Purchaser.BuyNonConsumable();
		}
	}
}

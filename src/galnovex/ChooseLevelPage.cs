using KidozSDK;
using UnityEngine;
using UnityEngine.UI;

namespace galnovex
{
	public class ChooseLevelPage : PopupPage
	{
		[SerializeField] private Toggle _swithPuzzleToggle;
		[SerializeField] private ScrollRect _levelScrollRect;
		
		public override void Show(bool isNew)
		{
			base.Show(isNew);

			_swithPuzzleToggle.isOn = Game.UserPref.Data.skipPuzzle;

			string lvlName = string.Format("Level{0}", (int)Game.UserPref.Data.levelRectPosition);
			RectTransform lvlTransform = _levelScrollRect.content.transform.Find(lvlName) as RectTransform;
			if (lvlTransform)
			{
				const int xPos = 400;
				Rect rect = _levelScrollRect.content.rect;
				float normPos = (lvlTransform.anchoredPosition.x - xPos) / (rect.width - xPos * 2);
				_levelScrollRect.normalizedPosition = new Vector2(normPos, _levelScrollRect.normalizedPosition.y);
			}

			if (_feedShowed == false)
			{
				_feedShowed = true;

				// show and add feed button
				int buttonSize = Screen.height / 4;
				int xAxis = Screen.width - buttonSize;
				int yAxis = Screen.height - buttonSize;
				Kidoz.addFeedButton(xAxis, yAxis);
			}

			bool visible = (Game.UserPref.Data.playCount > 1);
			Kidoz.changeFeedButtonVisibility(visible);
		}
		
		public override void Hide()
		{
			base.Hide ();
			Kidoz.changeFeedButtonVisibility(false);
		}
		
		void OnDisable()
		{
			Kidoz.changeFeedButtonVisibility(false);
		}
		
		public void OnChooseLevel(int curLevel)
		{
			Debug.Log(_levelScrollRect.normalizedPosition.x);

			bool opened = Singleton<GiftManager>.Instance.IsLevelOpen(curLevel);
			if (!opened)
			{
				return;
			}

			Game.UserPref.Data.levelRectPosition = (Levels)curLevel;
			Game.UserPref.Save();

			Game.States.SetActiveState(new GameState(curLevel));

			if (Game.Music.IsMusicPlaying())
			{
				Game.Music.StopMusic();
			}
		}
		
		public void PuzzleModeSwitch(bool flag)
		{
			Game.UserPref.Data.skipPuzzle = flag;
		}
		
		private string EscapeURL(string url)
		{
			return WWW.EscapeURL(url).Replace("+", "%20");
		}
		
		public void LeaveFeedback()
		{
			#if UNITY_ANDROID
			Application.OpenURL ("market://details?id=" + Application.identifier);
			#elif UNITY_IPHONE
			Application.OpenURL(string.Format("itms-apps://itunes.apple.com/{0}/app/id{1}", 
			                                   "ru", 
			                                   "APP_STORE_ID"));
			#endif
		}

		// ADS HELPERS
		private static bool _feedShowed = false;
	}
}

// The menu: level choice, level icons, pages, parents' area, language, try-more, feed button, music, unlock.
using System.IO;
using System.Reflection;
using galnovex;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
	/// <summary>
	/// P prefixes clicks on the menu pages and L adds the level icon path, so L + "5 OnChooseLevel"
	/// clicks Level5's OnChooseLevel.
	/// </summary>
	private const string P = "click Canvas/PopupWindow/Pages/", L = P + "ChooseLevel/LevelScroll/Content/Level";
	private static MainMenuPages Pages { get { return Game.MenuRoot.Pages; } }

	private static void Hold(string button, string seconds)
	{
		// Press, wait, release: the tests show a 2.1-second hold opens the target and a 1.5-second
		// one does not.
		Boot.Do("click Canvas/" + button + " OnPressStart", "wait " + seconds, "click Canvas/" + button + " OnPressFinish");
	}

	private static Transform Icon(int n)
	{
		return Pages.ChooseLevel.transform.Find("LevelScroll/Content/Level" + n);
	}

	[Fact]
	public void AnOpenLevelIsSavedAndStartsTheGameWhileLockedOnesDoNothing()
	{
		Boot.Start();
		// Level 5 and, through the page handler, level 6 are locked, so no state switch is logged.
		Boot.Do(L + "5 OnChooseLevel", P + "ChooseLevel OnChooseLevel 6", "wait 3");
		Assert.DoesNotContain("Switching state from Menu", Boot.Log.ToString());

		Boot.Do(L + "2 OnChooseLevel", "wait 3");
		// Choosing level 2 saves it as levelRectPosition, and after a restart the level scroll is
		// at x 0.2.
		Assert.Equal(Levels.Level2, Game.UserPref.Data.levelRectPosition);
		Assert.False(Game.Music.IsMusicPlaying());
		Assert.Contains("Start Level + 2", Boot.Log.ToString());

		Boot.Start(keepSave: true);
		Assert.Equal(0.2f, Pages.ChooseLevel.GetComponentInChildren<ScrollRect>().normalizedPosition.x, 3);
	}

	[Fact]
	public void LevelIconsShowClosedThenShowOnceThenOpenedAndLockedOnesLocked()
	{
		Boot.Start();
		Assert.True(Icon(1).GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("AnimalIcon_Closed"));
		Assert.True(Icon(1).Find("AnimalBack").gameObject.activeSelf);
		Assert.False(Icon(1).Find("Lock").gameObject.activeSelf);
		Assert.True(Icon(5).Find("Lock").gameObject.activeSelf);
		Assert.False(Icon(5).Find("AnimalHolder").gameObject.activeSelf);
		// A locked icon has its lock shown, its animal holder hidden and a grey tint of 0.4.
		Assert.Equal(new Color(0.4f, 0.4f, 0.4f, 1), Icon(5).GetComponent<Image>().color);

		Game.UserPref.Data.SetLevelPassed(1);
		// Each trip to the parents page and back refreshes the icon of the passed level: the first
		// shows AnimalIcon_Show, the second AnimalIcon_Opened.
		foreach (string state in new[] { "AnimalIcon_Show", "AnimalIcon_Opened" })
		{
			Hold("ParentsButton", "2.1");
			Boot.Do(P + "Parent OnBack");
			Assert.True(Icon(1).GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName(state));
			Assert.False(Icon(1).Find("AnimalBack").gameObject.activeSelf);
		}
	}

	[Fact]
	public void PagesStackUpGoBackAndAnInitialPageResetsTheHistory()
	{
		Boot.Start();
		Hold("ParentsButton", "2.1");
		Boot.Do(P + "Parent OnLanguage");
		Assert.Same(Pages.Language, Pages.Window.CurrentPage);
		Assert.False(Pages.Parent.gameObject.activeSelf);

		Boot.Do(P + "Language GoBack");
		Assert.True(Pages.Parent.gameObject.activeSelf);
		Assert.False(Pages.Language.gameObject.activeSelf);

		// OpenNew clears the page history, so GoBack after it leaves no current page and every
		// page hidden.
		Boot.Do(P + "Parent OnLanguage", P + "Language OpenNew", P + "Language GoBack");
		Assert.Null(Pages.Window.CurrentPage);
		Assert.False(Pages.Language.gameObject.activeSelf || Pages.Parent.gameObject.activeSelf || Pages.ChooseLevel.gameObject.activeSelf);
	}

	[Fact]
	public void TheParentsAreaOpensAfterATwoSecondHoldAndChangesTheSave()
	{
		Boot.Start();
		Hold("ParentsButton", "1.5");
		// The extra second after an early release does not complete the 2-second hold.
		Boot.Do("wait 1");
		Assert.False(Pages.Parent.gameObject.activeSelf);

		// Set before opening so the page's toggles start on, and switching them off can be seen in
		// the save.
		Game.UserPref.Data.skipPuzzle = true;
		Hold("ParentsButton", "2.1");
		Assert.Same(Pages.Parent, Pages.Window.CurrentPage);
		Toggle[] toggles = Pages.Parent.GetComponentsInChildren<Toggle>();
		Assert.True(toggles[0].isOn && toggles[1].isOn);
		Assert.Equal("English", Pages.Parent.transform.Find("Flag").GetComponent<Image>().sprite.name);

		// With billing unpaid, OnUnlock logs an unpaid purchase, and the Unlock button and level
		// 5's lock stay.
		Boot.Do(P + "Parent PuzzleModeSwitch false", P + "Parent UseMagnetSwitch false", P + "Parent OnRate", P + "Parent OnUnlock");
		Assert.False(Game.UserPref.Data.skipPuzzle || Game.UserPref.Data.liteDrag);
		Assert.Equal("market://details?id=com.example.game", Application.lastOpenedURL);
		string log = Boot.Log.ToString();
		Assert.Contains("[FirebaseAnalytics] LogEvent Marketing Rate clicked", log);
		Assert.Contains("[Analytics] CustomEvent Marketing", log);
		Assert.Contains("[Billing] Purchase full_version: unpaid", log);

		Boot.Do(P + "Parent OnBack");
		Hold("ParentsButton", "2.1");
		Assert.True(Pages.Parent.transform.Find("Unlock").gameObject.activeSelf);
		Assert.True(Icon(5).Find("Lock").gameObject.activeSelf);
	}

	[Fact]
	public void AnotherLanguageIsSavedAndShownInEveryTextHiddenOnesToo()
	{
		Boot.Start();
		Text title = GameObject.Find("Canvas/Title").GetComponent<Text>();
		Assert.Equal("Choose a level", title.text);
		// The title is hidden first, to show that inactive texts are also translated.
		title.gameObject.SetActive(false);
		Hold("ParentsButton", "2.1");
		Boot.Do(P + "Parent OnLanguage", P + "Language OnChangeLanguage 1");

		Assert.Equal("Wähle ein Level", title.text);
		// The language index is written to gameData.json in the save folder as curLang.
		Assert.Equal(1, (int)JObject.Parse(File.ReadAllText(Path.Combine(Boot.SaveFolder, "gameData.json")))["curLang"]);
		Assert.Same(Pages.Parent, Pages.Window.CurrentPage);
		Assert.Equal("German", Pages.Parent.transform.Find("Flag").GetComponent<Image>().sprite.name);

		title.text = "unchanged";
		// Choosing the current language again rewrites no text and returns to the parents page.
		Boot.Do(P + "Parent OnLanguage", P + "Language OnChangeLanguage 1");
		Assert.Equal("unchanged", title.text);
		Assert.Same(Pages.Parent, Pages.Window.CurrentPage);
	}

	[Fact]
	public void TryMoreOpensItsLinkAfterATwoSecondHoldOnly()
	{
		Boot.Start();
		Hold("TryMoreButton", "1.5");
		Boot.Do("wait 1");
		Assert.DoesNotContain("OpenURL", Boot.Log.ToString());

		Hold("TryMoreButton", "2.1");
		Assert.Equal(Game.Config.GetTryMoreLink(), Application.lastOpenedURL);
		Assert.Contains("[FirebaseAnalytics] LogEvent Marketing Try More", Boot.Log.ToString());
		Assert.Contains("[Analytics] CustomEvent Marketing", Boot.Log.ToString());
	}

	[Fact]
	public void TheLevelPageShowsThePuzzleToggleAndTheFeedButtonFromTheSecondPlay()
	{
		// The static _feedShowed keeps its value between tests in one process, so it is reset
		// before the start.
		typeof(ChooseLevelPage).GetField("_feedShowed", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
		Boot.Start();
		Toggle toggle = Pages.ChooseLevel.GetComponentInChildren<Toggle>();
		Assert.False(toggle.isOn);
		// On a first play the feed button is added but hidden, and the puzzle toggle is off.
		Assert.True(KidozSDK.Kidoz.IsFeedButtonAdded && !KidozSDK.Kidoz.IsFeedButtonVisible);
		Boot.Do(P + "ChooseLevel PuzzleModeSwitch true", P + "ChooseLevel LeaveFeedback");
		Assert.True(Game.UserPref.Data.skipPuzzle);
		Assert.Equal("market://details?id=com.example.game", Application.lastOpenedURL);

		// From playCount 2 the level page shows the feed button; the parents page hides it again.
		Game.UserPref.Data.playCount = 2;
		Hold("ParentsButton", "2.1");
		Assert.False(KidozSDK.Kidoz.IsFeedButtonVisible);
		Boot.Do(P + "Parent OnBack");
		Assert.True(toggle.isOn && KidozSDK.Kidoz.IsFeedButtonVisible);
		// Split yields one more piece than matches, so 2 means addFeedButton was logged once.
		Assert.Equal(2, Boot.Log.ToString().Split("addFeedButton").Length);

		Boot.Do(L + "1 OnChooseLevel", "wait 3");
		Assert.False(KidozSDK.Kidoz.IsFeedButtonVisible);
	}

	[Fact]
	public void MusicFadesInARandomTrackAndFadesOutWhenStopped()
	{
		Boot.Start();
		AudioSource music = Game.Music.GetComponent<AudioSource>();
		Game.Music.PlayMusic();
		Assert.Equal(0f, music.volume);
		Boot.Do("wait 1.25");
		// The range brackets 0.35, half of the final 0.7.
		Assert.InRange(music.volume, 0.3f, 0.4f);
		Boot.Do("wait 1.3");
		Assert.Equal(0.7f, music.volume, 3);
		Assert.True(music.isPlaying && music.loop);
		Assert.StartsWith("Track", music.clip.name);

		// 1.6 seconds after StopMusic the volume is 0 and the source has stopped.
		Game.Music.StopMusic();
		Boot.Do("wait 1.6");
		Assert.Equal(0f, music.volume);
		Assert.False(music.isPlaying);
	}

	[Fact]
	public void APaidUnlockOpensEveryLevelAndHidesTheUnlockButton()
	{
		Boot.Start();
		// With the billing answer paid, one unlock opens level 6, hides the Unlock button and lets
		// level 6 start.
		AppStore.Billing.AnswerPaid = true;
		Hold("ParentsButton", "2.1");
		Boot.Do(P + "Parent OnUnlock", P + "Parent OnBack");
		Assert.False(Icon(6).Find("Lock").gameObject.activeSelf);
		Assert.True(Icon(6).Find("AnimalHolder").gameObject.activeSelf);

		Hold("ParentsButton", "2.1");
		Assert.False(Pages.Parent.transform.Find("Unlock").gameObject.activeSelf);
		Boot.Do(P + "Parent OnBack", L + "6 OnChooseLevel", "wait 3");
		Assert.Contains("Start Level + 6", Boot.Log.ToString());
	}
}

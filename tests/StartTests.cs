// The start: from the first scene to the menu, from another scene, and the save between starts.
using System.IO;
using galnovex;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartTests
{
	[Fact]
	public void BootGoesThroughTheLogoToTheMenuBehindThePreloader()
	{
		// The start stops after 3 seconds while the Logo scene is still active.
		Boot.Start(seconds: 3);
		Assert.Equal("Logo", SceneManager.GetActiveScene().name);
		GameObject main = GameObject.Find("GameManager/Preloader").transform.Find("Main").gameObject;
		bool preloaderShown = false;
		// Stepped frame by frame, at most 150 frames, because the preloader's Main is active only
		// for a short time during the switch to Menu.
		for (int i = 0; i < 150 && SceneManager.GetActiveScene().name != "Menu"; i++)
		{
			Player.Step(Player.FrameTime);
			preloaderShown |= main.activeSelf;
		}
		Player.Run(3);

		Assert.True(preloaderShown);
		Assert.False(main.activeSelf);
		Assert.Equal(States.Menu, Game.CurrentState);
		Assert.Same(Game.MenuRoot.Pages.ChooseLevel, Game.MenuRoot.Pages.Window.CurrentPage);
		AudioSource music = Game.Music.GetComponent<AudioSource>();
		Assert.True(music.isPlaying);
		Assert.Equal(0.7f, music.volume, 3);
		string log = Boot.Log.ToString();
		Assert.Contains("Switching state from Initializing to Logo", log);
		Assert.Contains("Switching state from Logo to Menu", log);
		Assert.DoesNotContain("Exception", log);
	}

	[Fact]
	public void StartedFromTheMenuGameInitLoadsInitializingFirst()
	{
		// Started in the Menu scene, two frames later the Initializing scene is active and no
		// MenuRoot exists yet.
		Boot.Start("Menu", 0);
		Player.Step(Player.FrameTime);
		Player.Step(Player.FrameTime);
		Assert.Equal("Initializing", SceneManager.GetActiveScene().name);
		Assert.Null(Object.FindObjectOfType<MenuRoot>());

		Player.Run(8);
		Assert.Equal(States.Menu, Game.CurrentState);
		Assert.NotNull(Game.MenuRoot);
		Assert.DoesNotContain("Exception", Boot.Log.ToString());
	}

	[Fact]
	public void TheSaveIsAJsonFileThatTheNextStartReadsBack()
	{
		Boot.Start();
		Game.UserPref.Data.skipPuzzle = true;
		Game.UserPref.Save();
		JObject file = JObject.Parse(File.ReadAllText(Path.Combine(Boot.SaveFolder, "gameData.json")));
		// The first start has playCount 1; the start that keeps the save raises it to 2 and reads
		// skipPuzzle back.
		Assert.Equal(1, (int)file["playCount"]);
		Assert.True((bool)file["skipPuzzle"]);

		Boot.Start(keepSave: true);
		Assert.Equal(2, Game.UserPref.Data.playCount);
		Assert.True(Game.UserPref.Data.skipPuzzle);
	}
}

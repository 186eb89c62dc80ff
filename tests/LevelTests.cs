// Playing a level: entering it and its ads, the picture puzzle or its skip, touch input, stages and hints,
// the final, pause and back, the balloon.
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Example;
using galnovex;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class LevelTests
{
	/// <summary>
	/// Clicks the Level1 icon through its OnChooseLevel handler and waits 3 seconds, which is
	/// enough for the level to be loaded and playable in the tests that follow.
	/// </summary>
	private static void Choose()
	{
		Boot.Do("click Canvas/PopupWindow/Pages/ChooseLevel/LevelScroll/Content/Level1 OnChooseLevel", "wait 3");
	}

	private static void Enter()
	{
		// skipPuzzle is set after Boot.Start and before Choose, so the level entered here skips
		// the puzzle and its first stage is already awake (see
		// WithThePuzzleSkippedItHidesAtOnceAndTheStagesStart).
		Boot.Start();
		Game.UserPref.Data.skipPuzzle = true;
		Choose();
	}

	// The screen point of world point (x, y) through the main camera.
	private static string P(float x, float y)
	{
		// World x in -6.6667..6.6667 maps to 0..1024 and y in -5..5 to 0..768, truncated by the
		// int cast; for example P(-3, 1) gives x (1 - 0.45) * 512 = 281.6 → 281 and y 1.2 * 384 =
		// 460.8 → 460, so "281 460".
		return (int)((x / 6.6667f + 1) * 512) + " " + (int)((y / 5 + 1) * 384);
	}

	private static void Tap(float x, float y, string hold = null)
	{
		// With no hold the touch and release come straight after each other; a held touch (0.5
		// seconds in ATouchReaches...) does not count as a click.
		Boot.Do("touch " + P(x, y));
		if (hold != null) Boot.Do("wait " + hold);
		Boot.Do("release");
	}

	private static GameObject Lv(string name)
	{
		// Looks the name up under the current level root; Transform.Find also accepts a slash
		// path.
		return Game.SpaceRoot.Level.Find(name).gameObject;
	}

	private static bool Playing(GameObject go, string state)
	{
		// Only layer 0 of the Animator is checked.
		return go.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName(state);
	}

	[Fact]
	public void ALevelLoadsBehindThePreloaderUnderTheLevelsHolder()
	{
		Boot.Start();
		GameObject main = GameObject.Find("GameManager/Preloader").transform.Find("Main").gameObject;
		// No wait follows the click, so the preloader's Main can be seen active before the 3
		// seconds of loading run.
		Boot.Do("click Canvas/PopupWindow/Pages/ChooseLevel/LevelScroll/Content/Level1 OnChooseLevel");
		Assert.True(main.activeSelf);
		Player.Run(3);

		Assert.False(main.activeSelf);
		Assert.Equal(States.Game, Game.CurrentState);
		Assert.Equal("Levels", Game.SpaceRoot.Level.parent.name);
		string log = Boot.Log.ToString();
		Assert.Contains("LogEvent Game Start Level + 1", log);
		Assert.Contains("Unload scene: Level1", log);
		Assert.Contains("Try to show Ads", log);
		Assert.DoesNotContain("Exception", log);
	}

	[Fact]
	public void AnAdNeedsTwoStartsAndAMinuteTakingTheReadyUnitsInTurn()
	{
		Enter();
		int[] shown = new int[5];
		for (int i = 0; i < 5; i++)
		{
			// Between entries the level is left; the 60-second waits before the 3rd and 4th
			// entries supply the minute, and the 1-second waits do not.
			if (i > 0) Boot.Do("click IngameUI OnBack", i == 2 || i == 3 ? "wait 60" : "wait 1");
			if (i > 0) Choose();
			// The count is cumulative over the whole log, so each entry adds at most one to the
			// previous value.
			shown[i] = Regex.Matches(Boot.Log.ToString(), "LogEvent ADS Show Ads").Count;
		}
		// 1st: one start; 2nd: too soon; 3rd: shown; 4th: one start since; 5th: shown.
		Assert.Equal(new[] { 0, 0, 1, 1, 2 }, shown);
		string log = Boot.Log.ToString();
		// The Advertisement unit's show call is logged before the Kidoz interstitial call.
		Assert.True(log.IndexOf("[Advertisement] Show") < log.IndexOf("[Kidoz] showInterstitial"));

		Advertising.AdsShowResult? result = null;
		new Advertising.UnityAds().ShowRewardAds(r => result = r);
		// The assertion directly after the call needs the callback to have run before
		// ShowRewardAds returns.
		Assert.Equal(Advertising.AdsShowResult.Finished, result);
	}

	[Fact]
	public void ThePuzzleIsPlacedPieceByPieceThenTheLevelStarts()
	{
		Boot.Start();
		// puzzleIndex 3 is why the Pack3 prefab is expected under the puzzle camera.
		Game.UserPref.Data.puzzleIndex = 3;
		Choose();
		Transform puzzle = Game.SpaceRoot.Puzzle.transform;
		Assert.NotNull(Game.SpaceRoot.PuzzleCamera.transform.Find("Pack3(Clone)"));
		Assert.IsType<RenderTexture>(puzzle.Find("Background").GetComponent<Renderer>().material.mainTexture);
		// Exactly one child of PuzzleBacks is active.
		Assert.Single(puzzle.Find("PuzzleBacks").Cast<Transform>(), t => t.gameObject.activeSelf);
		Assert.False(Game.SpaceRoot.Level.gameObject.activeSelf);
		DragPuzzleItem[] buttons = Game.SpaceRoot.IngameMenu.PuzzleItems.GetComponentsInChildren<DragPuzzleItem>();
		// The buttons point at four distinct pieces.
		Assert.Equal(4, buttons.Select(b => b.GetDragged()).Distinct().Count());

		Transform piece = buttons[0].GetDragged(), next = buttons[1].GetDragged();
		Vector3 home = piece.position;
		// A drop at screen point 100 100, far from the piece's target, leaves the piece where it
		// started.
		Boot.Do("drag IngameUI/SidePanel/PuzzleItems/Button0 100 100", "wait 1");
		Assert.Equal(home, piece.position);
		// The private _dragTarget holds the world position the current piece belongs at, read anew
		// for each piece.
		FieldInfo target = typeof(DragPuzzleItem).GetField("_dragTarget", BindingFlags.NonPublic | BindingFlags.Instance);
		GameObject fade = GameObject.Find("GameManager/Preloader").transform.Find("Fade").gameObject;
		bool faded = false;
		// All four pieces go through Button0, because after a placement the button takes the next
		// piece (checked on the first round).
		for (int i = 0; i < 4; i++)
		{
			piece = buttons[0].GetDragged();
			Vector3 to = (Vector3)target.GetValue(buttons[0]);
			if (i == 1)
			{
				// The magnet: held within half the distance, the piece snaps before the drop.
				var e = new PointerEventData(null) { position = Game.SpaceRoot.Camera.WorldToScreenPoint(to + new Vector3(0.05f, 0)) };
				buttons[0].OnBeginDrag(e);
				buttons[0].OnDrag(e);
			}
			else Boot.Do("drag IngameUI/SidePanel/PuzzleItems/Button0 " + P(to.x + 0.15f, to.y));
			Boot.Do("wait 1");
			Assert.Equal(to.x, piece.position.x, 3);
			if (i == 0) Assert.Same(next, buttons[0].GetDragged());
			// The fade may be active during any one of the four rounds, so it is collected rather
			// than checked once.
			faded |= fade.activeSelf;
		}
		Player.Run(1);

		Assert.NotNull(GameObject.Find("PlaceParticle(Clone)"));
		Assert.True(faded);
		Assert.True(Game.SpaceRoot.Level.gameObject.activeSelf);
		Assert.True(Lv("Click1").GetComponent<ActionControllerBase>().IsAwake);
		Assert.True(GameObject.Find("IngameUI/SidePanel").GetComponent<Animator>().GetBool("Open"));
	}

	[Fact]
	public void WithThePuzzleSkippedItHidesAtOnceAndTheStagesStart()
	{
		Enter();
		// GameObject.Find returns only active objects, so the side panel is either absent or
		// inactive.
		Assert.Null(GameObject.Find("IngameUI/SidePanel"));
		Assert.False(Game.SpaceRoot.PuzzleCamera.gameObject.activeSelf);
		Assert.True(Game.SpaceRoot.Level.gameObject.activeSelf);
		Assert.True(Lv("Click1").GetComponent<ActionControllerBase>().IsAwake);
		Assert.DoesNotContain("Loading from prefab puzzle", Boot.Log.ToString());
	}

	[Fact]
	public void ATouchReachesTheFrontmostObjectAndAShortStillOneClicks()
	{
		Enter();
		GameObject baloon = Lv("Baloon"), star = Lv("Star");
		baloon.GetComponent<SpriteRenderer>().sortingOrder = 1;
		baloon.At(-3, 1);
		// Held for half a second: neither the star appears nor the balloon pops, so a long touch
		// is no click.
		Tap(-3, 1, "0.5");
		Assert.False(star.activeSelf);
		Assert.False(Playing(baloon, "Baloon_Pop"));

		// With Click1 on the Front sorting layer, the same point now reaches Click1 and its star
		// shows.
		Lv("Click1").GetComponent<SpriteRenderer>().sortingLayerName = "Front";
		baloon.At(-3, 1);
		Tap(-3, 1);
		Assert.True(star.activeSelf);

		baloon.At(0, 0);
		// A touch that moves one world unit before release does not pop the balloon, while the
		// still tap after it does.
		Boot.Do("touch " + P(0, 0), "move " + P(1, 0), "release");
		Assert.False(Playing(baloon, "Baloon_Pop"));
		baloon.At(0, 0);
		Tap(0, 0);
		Assert.True(Playing(baloon, "Baloon_Pop"));
	}

	[Fact]
	public void StagesWakeInTurnAndAnIdleStageHints()
	{
		Enter();
		ActionControllerBase click = Lv("Click1").GetComponent<ActionControllerBase>(), drag = Lv("Drag1").GetComponent<ActionControllerBase>(),
			animal = Lv("Animal").GetComponent<ActionControllerBase>();
		// An extra click controller with a trigger collider at (0, 2); tapping it leaves Click1
		// awake, and it still exists after the stages it is not part of are gone.
		GameObject permanent = Scenes.Make("Permanent", Game.SpaceRoot.Level, typeof(ClickActionController), typeof(BoxCollider2D)).At(0, 2);
		permanent.GetComponent<BoxCollider2D>().isTrigger = true;
		GameObject notify = Game.SpaceRoot.Logic.transform.Find("Notify").gameObject;
		Assert.True(click.IsAwake);
		Assert.False(drag.IsAwake || animal.IsAwake);
		Tap(0, 2);
		Assert.True(click.IsAwake);
		// After 12 idle seconds the hint plays Notify_Click at Click1's position (-3, 1).
		Player.Run(12);
		Assert.True(Playing(notify, "Notify_Click"));
		Assert.Equal(new Vector3(-3, 1), notify.transform.position);

		Tap(-3, 1);
		// Unity's bool conversion is false for a destroyed object, so Click1 is gone after its
		// tap.
		Assert.False(click);
		Assert.True(drag.IsAwake);
		Player.Run(14);
		Assert.True(Playing(notify, "Notify_Click"));
		// 14 seconds after the Drag1 stage woke, the click hint still plays; by 17.5 seconds it
		// has switched to Notify_Drag at (2, -2).
		Player.Run(3.5f);
		Assert.True(Playing(notify, "Notify_Drag"));
		Assert.Equal(new Vector3(2, -2), notify.transform.position);

		Tap(-2, -2);
		// A tap at (-2, -2) and 1.5 seconds remove Drag1 and wake the Animal stage.
		Player.Run(1.5f);
		Assert.False(drag);
		Assert.True(animal.IsAwake);
		Assert.True(permanent);
	}

	[Fact]
	public void TheChosenAnimalEndsTheLevelAndTheMenuShowsItOnce()
	{
		Enter();
		Tap(-3, 1);
		Tap(-2, -2);
		Player.Run(1.5f);
		// With both stages done, a tap at (3, 1) picks the animal; 2 seconds later its sprite sits
		// at (0, -1) at scale 1.5.
		Tap(3, 1);
		Player.Run(2);
		Transform sprite = Lv("AnimalSprite").transform;
		Assert.Equal(new Vector3(0, -1), sprite.position);
		Assert.Equal(1.5f, sprite.localScale.x, 3);
		Assert.Equal("Cat", GameObject.Find("IngameUI/Final/Text").GetComponent<Text>().text);
		Boot.Do("click IngameUI OnAnimalClick");
		Assert.Contains(Object.FindObjectsOfType<AudioSource>(), a => a.isPlaying && a.clip.name == "Animal_Cat");

		// After a restart that keeps the save, the passed level's icon plays AnimalIcon_Show, and
		// once it is re-enabled it plays AnimalIcon_Opened, so the show happens once.
		Boot.Start(keepSave: true);
		GameObject icon = GameObject.Find("Canvas/PopupWindow/Pages/ChooseLevel/LevelScroll/Content/Level1");
		Assert.True(Playing(icon, "AnimalIcon_Show"));
		icon.SetActive(false);
		icon.SetActive(true);
		Assert.True(Playing(icon, "AnimalIcon_Opened"));
	}

	[Fact]
	public void PauseStopsTimeAndInputAndBackLeavesZoomThenLevel()
	{
		Enter();
		GameObject star = Lv("Star"), main = GameObject.Find("GameManager/Preloader").transform.Find("Main").gameObject;
		// Pause sets the time scale to 0 and hides the in-game UI, and a tap during it shows no
		// star.
		Boot.Do("click SpaceRoot Pause");
		Assert.Equal(0, Time.timeScale);
		Assert.Null(GameObject.Find("IngameUI"));
		Tap(-3, 1);
		Assert.False(star.activeSelf);
		Boot.Do("click PauseUI OnUnPause");
		Assert.Equal(1, Time.timeScale);
		Assert.Null(GameObject.Find("PauseUI"));
		Tap(-3, 1);
		Assert.True(star.activeSelf);

		// A second camera with its InputManager disabled is made active; the first OnBack returns
		// to the main camera and deactivates it, and only the second OnBack leaves the level.
		Camera zoom = Scenes.Make<Camera>("Zoom", Game.SpaceRoot.transform, typeof(InputManager));
		zoom.GetComponent<InputManager>().enabled = false;
		Game.SpaceRoot.ChangeActiveCamera(zoom);
		Boot.Do("click IngameUI OnBack");
		Assert.Same(Game.SpaceRoot.MainCamera, Game.SpaceRoot.Camera);
		Assert.False(zoom.gameObject.activeSelf);
		Boot.Do("click IngameUI OnBack", "wait 2");
		Assert.Equal(States.Menu, Game.CurrentState);

		Choose();
		// Back from the pause screen shows the preloader at once and reaches the menu within 2
		// seconds.
		Boot.Do("click SpaceRoot Pause", "click PauseUI OnBack");
		Assert.True(main.activeSelf);
		Player.Run(2);
		Assert.Equal(States.Menu, Game.CurrentState);
		Choose();
		// Finishing the level also returns to the menu and logs the finish event.
		Game.SpaceRoot.FinishLevel();
		Player.Run(2);
		Assert.Equal(States.Menu, Game.CurrentState);
		Assert.Contains("LogEvent Game Finish Level + 1", Boot.Log.ToString());
	}

	[Fact]
	public void ABalloonRisesAndAClickPopsIt()
	{
		Enter();
		Transform baloon = Lv("Baloon").transform;
		float y = baloon.position.y;
		Player.Run(1);
		// In one second the balloon rises by more than 0.25 units.
		Assert.True(baloon.position.y > y + 0.25f);
		Tap(baloon.position.x, baloon.position.y);
		Assert.True(Playing(baloon.gameObject, "Baloon_Pop"));
		Assert.NotNull(GameObject.Find("PopParticle(Clone)"));
		Assert.Contains(Object.FindObjectsOfType<AudioSource>(), a => a.isPlaying && a.clip.name == "Pop");
		Player.Run(0.7f);
		// The popped balloon still exists 0.7 seconds after the tap and is destroyed by 1.0
		// second.
		Assert.True(baloon);
		Player.Run(0.3f);
		Assert.False(baloon);
	}
}

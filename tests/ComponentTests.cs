// The small components placed in scenes, each doing its job on the engine stand-in.
using System;
using System.IO;
using System.Linq;
using Example;
using galnovex;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ComponentTests
{
	/// <summary>
	/// xUnit builds a new instance for each test, so this resets the player before every one.
	/// </summary>
	public ComponentTests()
	{
		Player.Reset();
	}

	private static void Frame()
	{
		Player.Step(Player.FrameTime);
	}

	private static T[] Many<T>(int n) where T : Component
	{
		// Builds n parentless objects named O0, O1 and so on, each carrying a T; Many<Image>(3)
		// gives O0 to O2.
		return Enumerable.Range(0, n).Select(i => Scenes.Make<T>("O" + i, null)).ToArray();
	}

	private static string Shown(Component[] objects)
	{
		// Writes 1 for each object that is active itself and 0 for each that is not, in order:
		// three images with only the last hidden give "110".
		return string.Concat(objects.Select(o => o.gameObject.activeSelf ? 1 : 0));
	}

	[Fact]
	public void CloudDriftsAndWrapsPastItsBound()
	{
		var cloud = Scenes.Make<CloudMove>("Cloud", null).Set("_speed", -3f).Set("_bound", 1f);
		// At speed -3 one frame moves the cloud 0.1 to the left, from -0.85 to -0.95; the next
		// reaches -1.05, past the bound of 1 on the left, so the cloud comes back in at 1.05, the
		// same 0.05 past the other side.
		cloud.gameObject.At(-0.85f, 0);
		Frame();
		Assert.Equal(-0.95f, cloud.transform.localPosition.x, 3);
		Frame();
		Assert.Equal(1.05f, cloud.transform.localPosition.x, 3);
	}

	[Fact]
	public void TiledSpriteTilesTheSharedMaterialByWorldScaleOnItsAxes()
	{
		GameObject parent = Scenes.Make("Parent", null);
		parent.transform.localScale = new Vector3(2, 2, 1);
		var tiled = Scenes.Make<TiledSprite>("Tile", parent.transform, typeof(SpriteRenderer)).Set("_tileY", false);
		// World scale is the parent's 2 times the tile's own: 3 on x and 6 on y. Only x is tiled
		// because _tileY is off, so the shared material goes from (1, 4) to (3, 4) and its y of 4
		// stays.
		tiled.transform.localScale = new Vector3(1.5f, 3, 1);
		Material shared = tiled.GetComponent<Renderer>().sharedMaterial;
		shared.mainTextureScale = new Vector2(1, 4);
		Frame();
		Assert.Equal(new Vector2(3, 4), shared.mainTextureScale);
	}

	[Fact]
	public void TintColorSetsItsMaterialsColours()
	{
		Color red = new Color(1, 0, 0), blue = new Color(0, 0, 1);
		var tint = Scenes.Make<TintColor>("Tint", null, typeof(SpriteRenderer)).Set("_tint", red).Set("_black", blue);
		Frame();
		Material m = tint.GetComponent<Renderer>().material;
		Assert.Equal(red, m.color);
		Assert.Equal(blue, m.GetColor("_Black"));
	}

	[Fact]
	public void ChildLiteTurnsItsChildOnAndOffWithIt()
	{
		// The root stays off until the child field is set, so the lite does not start without it;
		// turning the root on then switches the child on with it.
		GameObject root = Scenes.Make("Root", null).Off();
		var lite = Scenes.Make<ChildLite>("Lite", root.transform);
		GameObject child = Scenes.Make("Child", lite.transform).Off();
		lite.Set("child", child.transform);
		root.SetActive(true);
		Assert.True(child.activeSelf);
		lite.enabled = false;
		Assert.False(child.activeSelf);
	}

	// A target that notes the collision messages it is sent.
	private class Hits : MonoBehaviour
	{
		/// <summary>
		/// One letter per message, in the order the messages arrive.
		/// </summary>
		public string got = "";
		private void OnCollisionEnter2D(Collision2D c) { got += "E"; }
		private void OnCollisionStay2D(Collision2D c) { got += "S"; }
		private void OnCollisionExit2D(Collision2D c) { got += "X"; }
	}

	[Fact]
	public void CollideDispatcherForwardsEnterStayAndExitToItsTarget()
	{
		var target = Scenes.Make<Hits>("Target", null);
		// The box starts at y 3, clear of the wall at the origin, so the first frame sends
		// nothing.
		GameObject box = Scenes.Make<CollideDispatcher>("Box", null, typeof(BoxCollider2D)).Set("_target", target.transform).gameObject.At(0, 3);
		Scenes.Make("Wall", null, typeof(BoxCollider2D));
		Frame();
		// Moved onto the wall: this frame sends enter and the next sends stay; moving away then
		// sends exit, one letter each.
		box.At(0, 0.5f);
		Frame();
		Frame();
		box.At(0, 3);
		Frame();
		Assert.Equal("ESX", target.got);
	}

	[Fact]
	public void AnimationEventsPlayAndStopTheParticles()
	{
		ParticleSystem[] fx = Many<ParticleSystem>(2);
		var events = Scenes.Make<PlayStopParticleEvent>("Anim", null).Set("_systems", fx);
		// SendMessage calls the methods by name, as an animation event does.
		events.SendMessage("Play");
		Assert.True(fx.All(p => p.isPlaying));
		events.SendMessage("Stop");
		Assert.True(fx.All(p => !p.isPlaying));
	}

	[Fact]
	public void RendererLayerPutsItsRenderersOnItsLayerAndOrder()
	{
		// The root stays off until _curOrder and the layer name are set, so the component only
		// starts with them in place; on activation the order becomes 5.
		GameObject root = Scenes.Make("Root", null).Off();
		var layer = Scenes.Make<RendererLayer>("Piece", root.transform, typeof(MeshRenderer)).Set("_curOrder", 5);
		Renderer r = layer.GetComponent<Renderer>();
		r.sortingLayerName = "Items";
		root.SetActive(true);
		Assert.Equal(5, r.sortingOrder);
		layer.UpdateLayer("UI", 2);
		Assert.Equal("UI", r.sortingLayerName);
		Assert.Equal(2, r.sortingOrder);
		layer.UpdateLayerOrder(7);
		Assert.Equal(7, r.sortingOrder);
	}

	[Fact]
	public void WhirlScrollBarGrowsAndRaisesTheEntriesNearTheCentre()
	{
		var bar = Scenes.Make<WhirlScrollBar>("Bar", null);
		bar.content = Scenes.Make<RectTransform>("Content", bar.transform);
		bar.center = Scenes.Make<RectTransform>("Center", bar.transform);
		bar.side = Scenes.Make<RectTransform>("Side", bar.transform);
		// Centre at x 0, side at x 100 and maxOffset 20: an entry at the centre grows by 0.2 and
		// rises by 20, and both effects shrink linearly to nothing at the side's distance.
		bar.side.gameObject.At(100, 0);
		bar.maxOffset = 20;
		var items = new RectTransform[3];
		for (int i = 0; i < 3; i++)
		{
			items[i] = Scenes.Make<RectTransform>("Item" + i, bar.content);
			// Entries at x 0, 60 and 120. At 60 the effect is (100 - 60) / 100 = 0.4, giving scale
			// 1 + 0.2 × 0.4 = 1.08 and y 10 + 20 × 0.4 = 18; at 120, beyond the side, the entry
			// keeps scale 1 and y 10.
			items[i].anchoredPosition = new Vector2(60 * i, 10);
		}
		Frame();
		Assert.Equal(1.2f, items[0].localScale.x, 3);
		Assert.Equal(30, items[0].anchoredPosition.y, 3);
		Assert.Equal(1.08f, items[1].localScale.x, 3);
		Assert.Equal(18, items[1].anchoredPosition.y, 3);
		Assert.Equal(1, items[2].localScale.x, 3);
		Assert.Equal(10, items[2].anchoredPosition.y, 3);
		// The entry nearest the centre ends up last among the content's children.
		Assert.Same(items[0], bar.content.GetChild(2));
	}

	[Fact]
	public void StarsShowTheirCountAndAWinTooManyIsAnError()
	{
		var log = new StringWriter();
		// What is logged is read from the console, captured here; nothing may be logged until a
		// star past the last one is won.
		Console.SetOut(log);
		Image[] images = Many<Image>(3);
		var stars = Scenes.Make<StarsUI>("Stars", null).Set("_stars", images);
		// SetCount(2) shows the first two of the three images; each WinStar shows the next, and
		// one past the last logs an error.
		stars.SetCount(2);
		Assert.Equal("110", Shown(images));
		stars.WinStar();
		Assert.Equal("111", Shown(images));
		Assert.Equal("", log.ToString());
		stars.WinStar();
		Assert.Contains("Error: All stars already won", log.ToString());
	}

	[Fact]
	public void RaceButtonsCallForwardBackwardAndStop()
	{
		var race = Scenes.Make<RaceUI>("Race", null);
		string calls = "";
		race._onForward = () => calls += "F";
		race._onBackward = () => calls += "B";
		race._onStop = () => calls += "S";
		// Each message is a button press or release. With both held, releasing one calls the other
		// direction again, and only releasing the last calls stop. Traced: F, S, F, B; then
		// StopForward gives B, StopBackward S, Backward B, Forward F, StopBackward F and
		// StopForward S.
		foreach (string m in "Forward StopForward Forward Backward StopForward StopBackward Backward Forward StopBackward StopForward".Split())
		{
			race.SendMessage(m);
		}
		Assert.Equal("FSFBBSBFFS", calls);
	}

	[Fact]
	public void LogItemShowsItsEntryAndClickRaisesIt()
	{
		Transform[] icons = Many<Transform>(5);
		var text = Scenes.Make<Text>("Text", null);
		var item = Scenes.Make<LogItem>("Item", null).Set("_text", text).Set("_logTypes", icons);
		var entry = new ConsoleController.LogEntry { Message = "Low memory", Type = LogType.Warning };
		// A warning entry shows only the icon at index 2 of the five.
		item.Init(entry);
		Assert.Equal("Low memory", text.text);
		Assert.Equal("00100", Shown(icons));
		ConsoleController.LogEntry clicked = null;
		item.OnItemClick += e => clicked = e;
		item.SendMessage("OnClick");
		Assert.Same(entry, clicked);
	}

	[Fact]
	public void PuzzleScrollItemShowsItsPictureMarksAndClick()
	{
		Image[] parts = Many<Image>(4);
		var item = Scenes.Make<PuzzleScrollItem>("Item", null).Set("_puzzle", parts[0]).Set("_lock", parts[1].transform)
			.Set("_current", parts[2].transform).Set("_random", parts[3].transform);
		// The picture starts off to show that InitPuzzle turns it on, while the lock, current and
		// random marks start on and InitPuzzle hides them.
		parts[0].gameObject.SetActive(false);
		Sprite picture = Scenes.Blank("Picture");
		item.InitPuzzle(picture);
		Assert.Same(picture, parts[0].sprite);
		Assert.Equal("1000", Shown(parts));
		// The lock and current marks come back on; the random mark stays off.
		item.SetLocked(true);
		item.Current = true;
		Assert.Equal("1110", Shown(parts));
		item.SetLocked(false);
		Assert.False(item.Locked);
		item.SetLock();
		Assert.True(item.Locked);
		PuzzleScrollItem clicked = null;
		item.OnItemClick += i => clicked = i;
		item.SendMessage("OnClick");
		Assert.Same(item, clicked);
	}

	[Fact]
	public void StateObjectRunsTheCurrentStateEveryFrame()
	{
		var states = Scenes.Make<StateObject>("States", null);
		string runs = "";
		states.AddState(1, () => runs += "a");
		states.AddState(2, () => runs += "b");
		// No state is set yet, so this frame runs nothing; state 1 then runs on each of two frames
		// and state 2 on one, giving "aab".
		Frame();
		states.SetState(1);
		Frame();
		Frame();
		states.SetState(2);
		Frame();
		Assert.Equal("aab", runs);
	}

	[Fact]
	public void AnimClipListGivesTheControllersClips()
	{
		Animator animator = Scenes.Anim(Scenes.Make("Anim", null), "Idle", "Run");
		Assert.Equal(new[] { "Idle", "Run" }, DebugUtils.AnimClipList(animator).Select(c => c.name));
		// An animator with no controller gives an empty list rather than failing.
		Assert.Empty(DebugUtils.AnimClipList(Scenes.Make<Animator>("None", null)));
	}
}

// Every stage controller and every action, each in a small level that Logic runs in the game scene.
using System.Linq;
using System.Reflection;
using Example;
using galnovex;
using UnityEngine;
using Xunit;

public class ControllerTests
{
	private Transform _level;
	private GameObject _shown;
	private ClickActionController _next;

	// Enters Level1 as a player does and swaps its level for one built here: the controller (stage 0)
	// shows _shown; _next is stage 1. World (x, y) is screen (512 + 76.8x, 384 + 76.8y).
	private T Stage<T>(params System.Type[] more) where T : ActionControllerBase
	{
		Boot.Start();
		Game.UserPref.Data.skipPuzzle = true;
		Boot.Do("click Canvas/PopupWindow/Pages/ChooseLevel/LevelScroll/Content/Level1 OnChooseLevel", "wait 3");
		// The level's own content is removed so that only the stages built here run.
		Object.DestroyImmediate(GameObject.Find("SpaceRoot/Logic/Levels/Level"));
		// Mine is built inactive, so no component starts before the test has set its fields; Play
		// turns it on.
		_level = Scenes.Make("Mine", Game.SpaceRoot.Logic.transform.Find("Levels")).Off().transform;
		_next = Scenes.Make<ClickActionController>("Next", _level).Set("_stageOrder", 1);
		_shown = Scenes.Make("Shown", _level).Off();
		// C is made at the level's origin, and the tests touch it at screen (512, 384).
		T c = Scenes.Make("C", _level, more).AddComponent<T>().Set("_stageOrder", 0);
		Scenes.Make<ActionActivateObject>("Show", c.transform).target = _shown;
		return c;
	}

	private void Play(bool triggers = true)
	{
		// true makes every box a trigger, as the click, drag and trigger stages use; the collide
		// stage passes false so that the boxes collide.
		foreach (BoxCollider2D box in _level.GetComponentsInChildren<BoxCollider2D>(true)) box.isTrigger = triggers;
		_level.gameObject.SetActive(true);
		// Init runs only after the level is switched on, then one frame passes before the test's
		// input.
		Game.SpaceRoot.Logic.Init();
		Player.Step(Player.FrameTime);
	}

	private void Done(bool done = true)
	{
		// A stage counts as done only when both hold: the Show action has turned _shown on and
		// stage 1 has woken.
		Assert.Equal(done, _shown.activeSelf);
		Assert.Equal(done, _next.IsAwake);
	}

	private static void Near(Transform t, float x, float y)
	{
		// Allows 0.05 world units of error, about 4 screen pixels.
		Assert.True((t.position - new Vector3(x, y, 0)).magnitude < 0.05f, t.name + " at " + t.position);
	}

	private static void Move(GameObject go, params float[] xs)
	{
		foreach (float x in xs)
		{
			go.At(x, 0);
			Player.Step(Player.FrameTime);
		}
	}

	[Fact]
	public void ClickRunsOnATouchOnIt()
	{
		Stage<ClickActionController>(typeof(BoxCollider2D));
		Play();
		// (700, 600) is world (2.45, 2.81), off the controller at the origin, so nothing happens.
		Boot.Do("touch 700 600", "release", "wait 0.5");
		Done(false);
		Boot.Do("touch 512 384", "release");
		Done();
	}

	[Fact]
	public void DragFollowsTheFingerGoesBackAndDropsOnTheTargetByMagnet()
	{
		Stage<DragActionController>(typeof(BoxCollider2D)).Set("_dragged", Scenes.Make("Item", _level, typeof(SpriteRenderer)).transform)
			.Set("_target", Scenes.Make("Target", _level).At(3, 0).transform);
		Transform item = _level.Find("Item");
		SpriteRenderer sprite = item.GetComponent<SpriteRenderer>();
		// Full drag, not the one-touch lite drag of the next test.
		Game.UserPref.Data.liteDrag = false;
		Play();
		// Screen y 154 is world (154 - 384) / 76.8 ≈ -3, so the item follows the finger to (0, -3)
		// and is drawn on Forward4 while it is held.
		Boot.Do("touch 512 384", "move 512 154");
		Near(item, 0, -3);
		Assert.Equal("Forward4", sprite.sortingLayerName);
		// Released away from the target, the item goes back to the origin and its old layer.
		Boot.Do("release", "wait 0.5");
		Assert.Equal(Vector3.zero, item.position);
		Assert.Equal("Default", sprite.sortingLayerName);
		Done(false);
		// x 735 is world 2.9, close enough to the target at 3 for the magnet to pull the item onto
		// it.
		Boot.Do("touch 512 384", "move 735 384", "wait 0.5");
		Near(item, 3, 0);
		Done();
	}

	[Fact]
	public void DragInLiteModeTakesTheItemToTheTargetOnOneTouch()
	{
		Stage<DragActionController>(typeof(BoxCollider2D)).Set("_dragged", Scenes.Make("Item", _level).transform)
			.Set("_target", Scenes.Make("Target", _level).At(3, 0).transform);
		Play();
		// liteDrag is not turned off here, so a touch and release alone carry the item to the
		// target within 1.2 s.
		Boot.Do("touch 512 384", "release", "wait 1.2");
		Near(_level.Find("Item"), 3, 0);
		Done();
	}

	// A 64 x 64 dirt at the screen's middle, with a 64 x 64 rag.
	private DirtActionController Dirt()
	{
		// 64 × 64 white pixels at 100 per unit make the rag 0.64 world units wide.
		var rag = new Texture2D(64, 64);
		rag.SetPixels(Enumerable.Repeat(Color.white, 64 * 64).ToArray());
		var c = Stage<DirtActionController>(typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(AudioSource));
		c.GetComponent<AudioSource>().clip = Scenes.Clip("Rub", 9);
		c.Set("_dirtRenderer", c.GetComponent<SpriteRenderer>()).Set("_audioSource", c.GetComponent<AudioSource>())
			.Set("_ragRenderer", Scenes.Make<SpriteRenderer>("Rag", _level));
		_level.Find("Rag").GetComponent<SpriteRenderer>().sprite = Sprite.Create(rag, new Rect(0, 0, 64, 64), new Vector2(0.5f, 0.5f), 100);
		Play();
		return c;
	}

	[Fact]
	public void DirtIsCleanedUnderTheRagAndFadesOnceEnoughIsClean()
	{
		var c = Dirt();
		SpriteRenderer dirt = c.GetComponent<SpriteRenderer>();
		AudioSource sound = c.GetComponent<AudioSource>();
		// x 535 is world 0.3, so the rag spans 0.3 ± 0.32 and its left edge falls near the dirt's
		// middle: pixel 50 lies under it and becomes clean, while pixel 20 does not and stays at
		// 0.1.
		Boot.Do("touch 535 384", "wait 2");
		var mask = (Texture2D)dirt.material.GetTexture("_MaskTex");
		Assert.True(mask.GetPixel(50, 30).a > 0.9f);
		Assert.Equal(0.1f, mask.GetPixel(20, 30).a, 3);
		Assert.True(sound.isPlaying);
		Done(false);
		// With the rag moved to the middle, enough is clean: the dirt fades out, its rubbing sound
		// stops and the stage is done.
		Boot.Do("move 512 384", "wait 1.6");
		Assert.True(dirt.material.GetColor("_Color").a < 0.1f);
		Assert.False(sound.isPlaying);
		Done();
	}

	[Fact]
	public void DirtCleanOnlyInItsLowerLeftIsNotEnough()
	{
		var mask = (Texture2D)Dirt().GetComponent<SpriteRenderer>().material.GetTexture("_MaskTex");
		// (500, 372) is world (-0.16, -0.16), which puts the rag's upper right corner near pixel
		// 48 on both axes.
		Boot.Do("touch 500 372", "wait 2");
		// Pixels 0 to 47 on both axes are clean: 56% of the dirt.
		Assert.True(mask.GetPixel(47, 47).a > 0.9f && mask.GetPixel(48, 48).a < 0.9f);
		// 56% clean is less than the stage needs.
		Done(false);
	}

	[Fact]
	public void CollideRunsOnAHardEnoughHitFromAListedCollider()
	{
		// _force sets how hard a hit must be, and only the ball is listed, so the rock's hits
		// never count.
		var c = Stage<CollideActionController>(typeof(BoxCollider2D)).Set("_force", 10f);
		GameObject rock = Scenes.Make("Rock", _level, typeof(BoxCollider2D)).At(-3, 0);
		GameObject ball = Scenes.Make("Ball", _level, typeof(BoxCollider2D)).At(-3, 0);
		c.Set("_colliders", new Collider2D[] { ball.GetComponent<BoxCollider2D>() });
		Play(false);
		// The rock comes in fast, from -1.5 to -1, but it is not listed.
		Move(rock, -1.5f, -1, -3);
		// The ball first touches coming from -1.1, a step of 0.1 per frame, which is too soft; it
		// then backs off to -3 and -1.5.
		Move(ball, -1.1f, -1, -3, -1.5f);
		Done(false);
		// From -1.5 to -1 is a step of 0.5 in one frame, hard enough to run the stage.
		Move(ball, -1);
		Done();
	}

	[Fact]
	public void TriggerEnterRunsWhenAListedColliderEnters()
	{
		var c = Stage<TriggerEnterActionController>(typeof(BoxCollider2D));
		GameObject rock = Scenes.Make("Rock", _level, typeof(BoxCollider2D)).At(-3, 0);
		GameObject ball = Scenes.Make("Ball", _level, typeof(BoxCollider2D)).At(-3, 0);
		c.Set("_colliders", new Collider2D[] { ball.GetComponent<BoxCollider2D>() });
		Play();
		// The rock enters and leaves without effect; only the listed ball's entry runs the stage.
		Move(rock, -1, -3);
		Done(false);
		Move(ball, -1);
		Done();
	}

	[Fact]
	public void DamageRunsOnceItsDamageIsUsedUp()
	{
		var c = Stage<DamageActionController>();
		Play();
		// 6 is not enough; with 4 more, 10 in all, the damage is used up.
		c.SendMessage("OnDamage", 6f);
		Done(false);
		c.SendMessage("OnDamage", 4f);
		Done();
	}

	[Fact]
	public void RotateCirclesTurnsATouchedCircleUntilAllAreUpright()
	{
		var c = Stage<RotateCirclesController>();
		Circle[] circles = { Scenes.Make<Circle>("A", _level, typeof(BoxCollider2D)), Scenes.Make<Circle>("B", _level, typeof(BoxCollider2D)) };
		c.Set("_circles", circles);
		circles[0].gameObject.At(-1, 0).transform.eulerAngles = new Vector3(0, 0, 90);
		// B's angle carries float residue, as a scene's saved angle can: one turn still makes it upright.
		circles[1].gameObject.At(1, 0).transform.eulerAngles = new Vector3(0, 0, 90.00001f);
		Play();
		// 435 and 589 are the screen x of world -1 and 1. A turns from 90 to upright; the touch on
		// B, made while A is still turning, leaves B at 90.
		Boot.Do("touch 435 384", "release", "touch 589 384", "release", "wait 0.5");
		Assert.Equal(0, circles[0].transform.rotation.z);
		Assert.Equal(90, circles[1].transform.eulerAngles.z, 3);
		Done(false);
		// One turn of B takes between 0.1 and 0.4 s: it is mid-turn at 0.1 s, and once every
		// circle is upright 0.3 s later the stage is done.
		Boot.Do("touch 589 384", "release", "wait 0.1");
		Assert.InRange(circles[1].transform.eulerAngles.z, 1, 89);
		Boot.Do("wait 0.3");
		Done();
	}

	[Fact]
	public void WaterFlowsThroughPipesOnceTheyJoinTheStartToTheEnd()
	{
		var c = Stage<WaterAndPipesController>().Set("_holder", _level).Set("_gridSize", new IntVector2(2, 1)).Set("_cellSize", 1f);
		// _cellEnd is private, so it is edited by reflection; if it holds a struct, GetValue
		// returns a boxed copy, which is why the edited value is written back below.
		FieldInfo field = c.GetType().GetField("_cellEnd", BindingFlags.NonPublic | BindingFlags.Instance);
		object end = field.GetValue(c);
		end.GetType().GetField("cellPos").SetValue(end, new IntVector2(1, 0));
		end.GetType().GetField("rotation").SetValue(end, 2);
		c.Set("_cellEnd", end);
		Animator[] flows = new Animator[2];
		for (int i = 0; i < 2; i++)
		{
			// Two pipes side by side at world x -0.5 and 0.5, in cells (0, 0) and (1, 0), each
			// open on directions 0 and 2, with Pipe0 at rotation 1 and Pipe1 at rotation 0.
			Pipe pipe = Scenes.Make<Pipe>("Pipe" + i, _level, typeof(BoxCollider2D)).Set("_cellPos", new IntVector2(i, 0))
				.Set("_rotation", 1 - i).Set("_initDirections", new[] { true, false, true, false });
			flows[i] = Scenes.Anim(pipe.gameObject.At(i - 0.5f, 0), "Left", "Top", "Right", "Bottom");
		}
		Play();
		// x 474 is world -0.49, on Pipe0. Its turn leaves it at 180 degrees, and within a second
		// water shows Right in Pipe0 but has not yet entered Pipe1.
		Boot.Do("touch 474 384", "release", "wait 1");
		Assert.Equal(180, flows[0].transform.eulerAngles.z, 3);
		Assert.True(flows[0].GetCurrentAnimatorStateInfo(0).IsName("Right"));
		Assert.False(flows[1].GetCurrentAnimatorStateInfo(0).IsName("Left"));
		Done(false);
		// A second later the water enters Pipe1 from the left and the stage is done.
		Boot.Do("wait 1");
		Assert.True(flows[1].GetCurrentAnimatorStateInfo(0).IsName("Left"));
		Done();
	}

	[Fact]
	public void WaitOtherRunsOnceTheOthersAreDone()
	{
		var c = Stage<WaitOtherActionController>();
		// The other stage is a clickable box at the origin, also at stage 0.
		var other = Scenes.Make("Other", _level, typeof(BoxCollider2D)).AddComponent<ClickActionController>().Set("_stageOrder", 0);
		c.Set("_controllers", new ActionControllerBase[] { other });
		Play();
		// Waiting alone does nothing while the other stage is not done.
		Boot.Do("wait 0.5");
		Done(false);
		Boot.Do("touch 512 384", "release");
		Done();
	}

	[Fact]
	public void InstantActionsDoTheirWorkOnTheTouch()
	{
		Transform c = Stage<ClickActionController>(typeof(BoxCollider2D)).transform;
		var fx = Scenes.Make<ParticleSystem>("Fx", _level);
		Scenes.Make<ActionActivateParticle>("Play", c).target = fx;
		GameObject ball = Scenes.Make("Ball", _level).At(2, 1), box = Scenes.Make("Box", _level).At(1, 1);
		var attach = Scenes.Make<ActionAttachObject>("Attach", c);
		attach.attachedObject = ball;
		attach.parentObject = box;
		SpriteRenderer back = Scenes.Make<SpriteRenderer>("Back", _level), front = Scenes.Make<SpriteRenderer>("Front", _level);
		front.sortingLayerName = "Forward4";
		front.sortingOrder = 3;
		var copy = Scenes.Make<ActionChangeSpriteRenderLayer>("Copy", c);
		copy.dstSprite = back;
		copy.srcLayer = front;
		SpriteRenderer mid = Scenes.Make<SpriteRenderer>("Mid", _level);
		Scenes.Make<ActionChangeRenderLayer>("Layer", c).Set("_renderer", mid).Set("_layer", front.sortingLayerID).Set("_order", 2);
		GameObject holder = Scenes.Make("Holder", _level);
		GameObject hidden = Scenes.Make("Hidden", holder.transform, typeof(ClickActionController)).Off();
		Scenes.Make<ActionActivateActions>("Actions", c).Set("_holder", holder.transform);
		Animator anim = Scenes.Anim(Scenes.Make("Anim", _level), "Idle");
		Scenes.Make<ActionChangeAnimParam>("Bool", c).Set("_animator", anim).Set("_paramName", "B").Set("_boolParam", true);
		Scenes.Make<ActionChangeAnimParam>("Float", c).Set("_animator", anim).Set("_paramName", "F")
			.Set("_paramType", AnimatorControllerParameterType.Float).Set("_floatParam", 0.5f);
		Scenes.Make<ActionChangeAnimParam>("Int", c).Set("_animator", anim).Set("_paramName", "I")
			.Set("_paramType", AnimatorControllerParameterType.Int).Set("_intParam", 7);
		Camera cam = Scenes.Make<Camera>("Cam", _level, typeof(InputManager));
		// The new camera's input starts switched off, so the test can see the action turn it on
		// and the main camera's input off.
		cam.GetComponent<InputManager>().enabled = false;
		Scenes.Make<ActionChangeCamera>("Camera", c)._camera = cam;
		GameObject seed = Scenes.Make("Seed", _level).Off();
		Scenes.Make<ActionCloneObject>("Clone", c).Set("_clone", seed.transform).Set("_targetPosition", Scenes.Make("Spot", _level).At(-2, 2).transform);
		Play();
		Boot.Do("touch 512 384", "release");

		// One touch runs every action under C. Attaching keeps the ball at its world place (2, 1);
		// _layer took front's layer ID, so mid lands on Forward4 with its own order 2; the clone
		// is found by Instantiate's "(Clone)" name.
		Assert.True(fx.isPlaying);
		Assert.Same(box.transform, ball.transform.parent);
		Near(ball.transform, 2, 1);
		Assert.Equal("Forward4", back.sortingLayerName);
		Assert.Equal(3, back.sortingOrder);
		Assert.Equal("Forward4", mid.sortingLayerName);
		Assert.Equal(2, mid.sortingOrder);
		Assert.True(hidden.activeSelf);
		Assert.True(anim.GetBool("B"));
		Assert.Equal(0.5f, anim.GetFloat("F"));
		Assert.Equal(7, anim.GetInteger("I"));
		Assert.Same(cam, Game.SpaceRoot.Camera);
		Assert.False(Game.SpaceRoot.MainCamera.GetComponent<InputManager>().enabled);
		Assert.True(cam.GetComponent<InputManager>().enabled);
		Near(GameObject.Find("Seed(Clone)").transform, -2, 2);
		Done();
	}

	[Fact]
	public void TimedActionsAndDelaysHoldTheStageUntilTheyEnd()
	{
		Transform c = Stage<ClickActionController>(typeof(BoxCollider2D)).transform;
		// Show waits 1.5 s and Jump lasts 2 s, so the stage is held until Jump ends.
		c.GetComponentInChildren<ActionActivateObject>(true).delay = 1.5f;
		GameObject moved = Scenes.Make("Moved", _level);
		Scenes.Make<ActionMoveObject>("Move", c).Set("_moved", moved.transform).Set("_target", Scenes.Make("To", _level).At(3, 0).transform);
		Animator anim = Scenes.Make<Animator>("Anim", _level);
		anim.runtimeAnimatorController = new RuntimeAnimatorController { animationClips = new[] { new AnimationClip { name = "Jump", length = 2 } } };
		var play = Scenes.Make<ActionPlayAnim>("Play", c);
		play.animator = anim;
		play.stateName = "Jump";
		AudioSource sound = Scenes.Make<AudioSource>("Sound", _level);
		sound.clip = Scenes.Clip("Song", 9);
		Scenes.Make<ActionStopSound>("Stop", c).audioSource = sound;
		Play();
		sound.Play();
		// At 0.3 s the move is under way, the sound is fading but still playing and Jump is
		// playing, so the stage is not done.
		Boot.Do("touch 512 384", "release", "wait 0.3");
		Assert.InRange(moved.transform.position.x, 0.1f, 2.9f);
		Assert.InRange(sound.volume, 0.1f, 0.9f);
		Assert.True(sound.isPlaying);
		Assert.True(anim.GetCurrentAnimatorStateInfo(0).IsName("Jump"));
		Done(false);
		// At 1.7 s the move and the fade are over and the delayed Show has run, yet the stage
		// still waits for the 2 s Jump.
		Boot.Do("wait 1.4");
		Near(moved.transform, 3, 0);
		Assert.False(sound.isPlaying);
		Assert.True(_shown.activeSelf);
		Assert.False(_next.IsAwake);
		// By 2.1 s Jump has ended and stage 1 wakes.
		Boot.Do("wait 0.4");
		Done();
	}
}

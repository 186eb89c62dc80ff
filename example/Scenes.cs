// The host's part: a stand-in for the engine's scenes, which are not files here. Each scene's objects are
// built when it loads, with blank placeholder art and their fields set as the scene would set them; the
// puzzle packs the puzzle loads are registered as prefabs.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using galnovex;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Example
{
	public static class Scenes
	{
		/// <summary>
		/// Passed among the components, it gives the object a RectTransform in place of a plain
		/// Transform; Host's Print sees such objects through the UI camera.
		/// </summary>
		private static readonly Type UI = typeof(RectTransform);
		/// <summary>
		/// Level n takes Animals[(n - 1) % 6]: Level1 gets Animal_Cat, Level6 Animal_Sheep, Level7
		/// wraps back to Animal_Cat. The same name also names the animal's sound clip.
		/// </summary>
		private static readonly string[] Animals = { "Animal_Cat", "Animal_Dog", "Animal_Cow", "Animal_Horse", "Animal_Pig", "Animal_Sheep" };

		// Registers the puzzle packs and builds each scene as it loads.
		public static void Install()
		{
			// Packs 1 to 4 are registered under Puzzles/1 to Puzzles/4, each with an Items child
			// holding four pieces.
			for (int p = 1; p <= 4; p++)
			{
				var pack = new GameObject("Pack" + p);
				Resources.Register("Puzzles/" + p, pack);
				Transform items = Make("Items", pack.transform).transform;
				// The four pieces sit on the corners of a 2 by 2 grid: i = 0 at (-1, 1), 1 at (1,
				// 1), 2 at (-1, -1), 3 at (1, -1).
				for (int i = 0; i < 4; i++) Make("Piece" + (i + 1), items, typeof(SpriteRenderer)).At(i % 2 == 0 ? -1 : 1, i < 2 ? 1 : -1);
			}
			// The particles that get instantiated are prefabs too, so their copies show.
			Resources.Register("Particles/Pop", Make("PopParticle", null, typeof(ParticleSystem)));
			Resources.Register("Particles/Place", Make("PlaceParticle", null, typeof(ParticleSystem)));
			// Subscribed after the packs and particles are registered, so every scene built here
			// can load them; Program calls Install before its first LoadScene, so the first scene
			// is built this way too.
			SceneManager.sceneLoaded += OnSceneLoaded;
		}

		private static void OnSceneLoaded(Scene scene, LoadSceneMode mode)
		{
			int level;
			string name = scene.name;
			// A level scene is "Level" followed by a positive integer: Level3 gives 3, while
			// Level, Level0, Level-2 or LevelX fail the check.
			bool isLevel = name.StartsWith("Level") && int.TryParse(name.Substring(5), out level) && level > 0;
			if (!isLevel && name != "Initializing" && name != "Logo" && name != "Menu" && name != "Game")
			{
				// An unknown scene gets no objects at all, not even GameInit.
				Debug.LogError("[Host] No such scene: " + name);
				return;
			}
			// GameInit first: it must wake before the rest of the scene.
			Make("GameInit", null, typeof(GameInit));
			// The name has passed the check above, so the last branch's int.Parse cannot fail.
			if (name == "Initializing") Initializing();
			else if (name == "Logo") Make("LogoRoot", null, typeof(LogoRoot));
			else if (name == "Menu") Menu();
			else if (name == "Game") GameScene();
			else Level(int.Parse(name.Substring(5)));
		}

		private static void Initializing()
		{
			// The preloader is a child of the manager, a root object, so it stays across scene
			// loads along with it.
			var manager = Make<GameManager>("GameManager", null);
			var preloader = Make<Preloader>("Preloader", manager.transform);
			manager.Set("_preloader", preloader);
			// Both loading screens start hidden; Preloader.Activate shows them.
			preloader.Set("_main", Make("Main", preloader.transform).Off()).Set("_fade", Make("Fade", preloader.transform).Off());
			var sound = Make<SoundManager>("SoundManager", null);
			sound.Set("_audioSource", Make<AudioSource>("AudioSource", sound.transform));
			// Clip's second argument is in seconds: 60 gives 44100 * 60 = 2,646,000 samples per
			// track.
			Make<MusicManager>("MusicManager", null, typeof(AudioSource)).tracks = new List<AudioClip> { Clip("Track1", 60), Clip("Track2", 60) };
		}

		private static void Menu()
		{
			Transform canvas = Make("Canvas", null, UI).transform;
			var window = Make<PopupWindow>("PopupWindow", canvas, UI);
			Transform pages = Make("Pages", window.transform, UI).transform;
			// The window's container and the Pages object it holds are the same transform, so the
			// three pages below belong to it.
			window.Set("_pagesContainer", pages);

			var choose = Make<ChooseLevelPage>("ChooseLevel", pages, UI);
			// Set needs the exact field name the type or one of its base classes declares; any
			// other name throws MissingFieldException.
			choose.Set("_swithPuzzleToggle", Make<Toggle>("PuzzleToggle", choose.transform, UI));
			var scroll = Make<ScrollRect>("LevelScroll", choose.transform, UI);
			scroll.content = Make<RectTransform>("Content", scroll.transform, UI);
			// The content is wide enough for the six icons placed below, from x = 400 for Level1
			// to x = 2400 for Level6.
			scroll.content.sizeDelta = new Vector2(2800, 400);
			choose.Set("_levelScrollRect", scroll);
			for (int i = 1; i <= 6; i++)
			{
				// Level i is placed at anchored x 400 * i.
				var icon = Make<LevelIcon>("Level" + i, scroll.content, UI, typeof(Image));
				((RectTransform)icon.transform).anchoredPosition = new Vector2(400 * i, 0);
				Anim(icon.gameObject, "AnimalIcon_Closed", "AnimalIcon_Show", "AnimalIcon_Opened");
				Transform holder = Make("AnimalHolder", icon.transform, UI).transform;
				// _levelIndex counts from 1, as the Levels enum does, and _level is the icon's own
				// Image.
				icon.Set("_levelIndex", i).Set("_level", icon.GetComponent<Image>()).Set("_animal", Make<Image>("Animal", holder, UI))
					.Set("_animalBack", Make<Image>("AnimalBack", icon.transform, UI)).Set("_lock", Make<Image>("Lock", icon.transform, UI));
			}

			var parent = Make<ParentPage>("Parent", pages, UI);
			// _languages gets one blank sprite for each Localization.Language name, in enum order:
			// ten in all.
			parent.Set("_disablePuzzleToggle", Make<Toggle>("PuzzleToggle", parent.transform, UI))
				.Set("_easeModeToggle", Make<Toggle>("EaseToggle", parent.transform, UI))
				.Set("_unlockButton", Make("Unlock", parent.transform, UI).transform)
				.Set("_languageFlag", Make<Image>("Flag", parent.transform, UI))
				.Set("_languages", Enum.GetNames(typeof(Localization.Language)).Select(Blank).ToArray());
			var language = Make<LanguagePage>("Language", pages, UI);

			// A second object named Pages, under the canvas rather than the window; paths given to
			// Host's click and drag tell them apart: Canvas/Pages and Canvas/PopupWindow/Pages.
			var menuPages = Make<MainMenuPages>("Pages", canvas, UI).Set("_window", window).Set("_chooseLevelPage", choose)
				.Set("_parentPage", parent).Set("_languagePage", language);
			GameObject parents = Make("ParentsButton", canvas, UI, typeof(ParentsButton));
			parents.GetComponent<ParentsButton>().Set("_progressAnim", Anim(parents, "ParentButton_Empty", "ParentButton_Progress"));
			GameObject more = Make("TryMoreButton", canvas, UI, typeof(TryMoreButton));
			more.GetComponent<TryMoreButton>().Set("_progressAnim", Anim(more, "MoreAppsProgressEmpty", "MoreAppsProgress"));
			// Make<T> adds T after the other components, so the Text exists before LocalizedText
			// is added.
			Make<LocalizedText>("Title", canvas, UI, typeof(Text)).Set("_key", "Menu_ChooseLevel");
			// Last: MenuRoot opens the level choice through the window, which must be awake by then.
			Make<MenuRoot>("MenuRoot", canvas, UI).Set("_pages", menuPages);
		}

		private static void GameScene()
		{
			// The root's fields are filled in one chain at the end, once every part they point to
			// exists.
			var root = Make<SpaceRoot>("SpaceRoot", null);
			Transform space = root.transform;
			var logic = Make<Logic>("Logic", space);
			Animator notify = Anim(Make("Notify", logic.transform, typeof(TweenObject)), "Notify_Click", "Notify_Drag");
			logic.Set("_notify", notify);
			Transform levels = Make("Levels", logic.transform).transform;

			var puzzle = Make<Puzzle>("Puzzle", space);
			Transform backs = Make("PuzzleBacks", puzzle.transform).transform;
			// All three backs start hidden.
			for (int i = 1; i <= 3; i++) Make("Back" + i, backs).Off();
			// The piece template sits at y -100, outside the game cameras' view: at y 0 with
			// orthographic size 5 they show y from -5 to 5. The place particle is the prefab
			// Install registered.
			puzzle.Set("_background", Make<SpriteRenderer>("Background", puzzle.transform)).Set("_puzzleBacks", backs)
				.Set("_puzzlePieceTemplate", Make("PieceTemplate", puzzle.transform, typeof(MeshRenderer), typeof(RendererLayer)).At(0, -100).transform)
				.Set("_audioTakeItem", new[] { Clip("TakeItem") }).Set("_audioPutItem", new[] { Clip("PutItem") })
				.Set("_audioBackItem", new[] { Clip("BackItem") }).Set("_audioPuzzleFinish", Clip("PuzzleFinish"))
				.Set("_itemOnPlaceParticle", new[] { ((GameObject)Resources.Load("Particles/Place")).transform });

			var ingame = Make<IngameUI>("IngameUI", null, UI);
			GameObject side = Make("SidePanel", ingame.transform, UI);
			Anim(side, "Open");
			Transform items = Make("PuzzleItems", side.transform, UI).transform;
			for (int i = 0; i < 6; i++)
			{
				var button = Make<DragPuzzleItem>("Button" + i, items, UI, typeof(Image));
				// Button ids run 0 to 5, in the order the buttons are made.
				button._id = i;
				((RectTransform)button.transform).sizeDelta = new Vector2(100, 100);
				// With the UI camera at x 1000 and orthographic size 384 on Program's 1024 by 768
				// screen, one unit is one pixel: Button0 at (1430, 300) lands at screen (942,
				// 684), Button5 at y 300 - 550 = -250 lands at screen y 134.
				button.gameObject.At(1000 + 430, 300 - 110 * i);
			}
			Transform final = Make("Final", ingame.transform, UI).transform;
			ingame.Set("_sidePanel", side.transform).Set("_puzzleItems", items).Set("_final", final).Set("_finalText", Make<Text>("Text", final, UI));

			// The main camera also carries the InputManager. The UI camera stands at x 1000, away
			// from the game space around x 0.
			root.Set("_mainCamera", Cam("MainCamera", space, 0, 5, typeof(InputManager))).Set("_puzzleCamera", Cam("PuzzleCamera", space, 0, 5))
				.Set("_puzzleBackCamera", Cam("PuzzleBackCamera", space, 0, 5)).Set("_uiCamera", Cam("UICamera", space, 1000, 384))
				.Set("_levels", levels).Set("_ingameMenu", ingame).Set("_pauseMenu", Make<PauseUI>("PauseUI", null, UI))
				.Set("_logic", logic).Set("_puzzle", puzzle).Set("_finalAnimalPosition", Make("FinalAnimalPosition", space).At(0, -1).transform)
				.Set("_finalBackground", Make("FinalBackground", space, typeof(SpriteRenderer)).Off().transform);
		}

		// A level: show the star, drag the item to its target, choose the animal; and a baloon to pop.
		private static void Level(int n)
		{
			Transform level = Make("Level", null).transform;
			// The star starts hidden; the ShowStar action under Click1 points to it.
			GameObject star = Make("Star", level, typeof(SpriteRenderer)).At(-3, 2).Off();
			// The three stages are numbered 0, 1 and 2: this click, the drag, then the animal.
			var click = Make<ClickActionController>("Click1", level, typeof(SpriteRenderer), typeof(BoxCollider2D)).Set("_stageOrder", 0);
			click.gameObject.At(-3, 1);
			Make<ActionActivateObject>("ShowStar", click.transform).target = star;

			Transform item = Make("Item", level, typeof(SpriteRenderer)).At(-2, -2).transform;
			item.GetComponent<SpriteRenderer>().sortingLayerName = "Default";
			// The item starts at (-2, -2) and its target is at (2, -2), 4 units away, well beyond
			// the 0.5 set as _maxDistanceToItem. The controller's collider sits on the item.
			Make<DragActionController>("Drag1", level, typeof(BoxCollider2D)).Set("_stageOrder", 1).Set("_dragged", item)
				.Set("_target", Make("Target", level).At(2, -2).transform).Set("_maxDistanceToItem", 0.5f).Set("_audioTakeItem", Clip("TakeItem"))
				.gameObject.At(-2, -2);

			Transform sprite = Make("AnimalSprite", level, typeof(SpriteRenderer)).At(3, 1).transform;
			// The animal's collider is at the same point as its sprite, (3, 1).
			var animal = Make<ClickActionController>("Animal", level, typeof(BoxCollider2D)).Set("_stageOrder", 2);
			animal.gameObject.At(3, 1);
			string animalName = Animals[(n - 1) % Animals.Length];
			Make<ActionChooseAnimal>("ChooseAnimal", animal.transform).Set("_animal", sprite).Set("_finalScale", 1.5f)
				.Set("_animalSound", Clip(animalName)).Set("_time", 1.5f).Set("_animalName", animalName);

			var baloon = Make<Baloon>("Baloon", level, typeof(SpriteRenderer), typeof(BoxCollider2D));
			baloon.gameObject.At(0, -3);
			Anim(baloon.gameObject, "Baloon_Pop");
			// The prefab registered in Install under this path.
			baloon.destroyParticle = (GameObject)Resources.Load("Particles/Pop");
			baloon.destroySound = Clip("Pop");
			baloon.animPlay = "Baloon_Pop";
			// Passing true includes colliders on inactive children, so every collider in the level
			// becomes a trigger.
			foreach (BoxCollider2D box in level.GetComponentsInChildren<BoxCollider2D>(true)) box.isTrigger = true;
		}

		// An object under parent (a root when null); sprite renderers and images get blank art.
		public static GameObject Make(string name, Transform parent, params Type[] components)
		{
			// The components are added in the order given.
			var go = new GameObject(name, components);
			// SetParent with false keeps the local position, so a new object sits at its parent's
			// origin until At moves it.
			if (parent != null) go.transform.SetParent(parent, false);
			// Every sprite renderer and image gets its own new sprite, named like the object.
			foreach (SpriteRenderer r in go.GetComponents<SpriteRenderer>()) r.sprite = Blank(name);
			foreach (Image i in go.GetComponents<Image>()) i.sprite = Blank(name);
			return go;
		}

		public static T Make<T>(string name, Transform parent, params Type[] components) where T : Component
		{
			return Make(name, parent, components.Concat(new[] { typeof(T) }).ToArray()).GetComponent<T>();
		}

		// Sets a field of a component as the scene would (private ones too, declared on a base class too).
		public static T Set<T>(this T component, string field, object value) where T : Component
		{
			// Searches from the object's own type up through its base classes; the first type that
			// declares the field wins.
			for (Type t = component.GetType(); t != null; t = t.BaseType)
			{
				// DeclaredOnly with one type at a time is needed because GetField does not return
				// a private field declared on a base class.
				FieldInfo f = t.GetField(field, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if (f == null) continue;
				f.SetValue(component, value);
				return component;
			}
			throw new MissingFieldException(component.GetType().Name, field);
		}

		public static GameObject At(this GameObject go, float x, float y)
		{
			// World position, not local: a child is placed in world space whatever its parent's
			// position. z is always 0.
			go.transform.position = new Vector3(x, y, 0);
			return go;
		}

		public static GameObject Off(this GameObject go)
		{
			go.SetActive(false);
			return go;
		}

		private static Camera Cam(string name, Transform parent, float x, float size, params Type[] more)
		{
			var camera = Make<Camera>(name, parent, more);
			camera.orthographicSize = size;
			// At z -10 the camera looks along +z at the objects built at z 0.
			camera.transform.position = new Vector3(x, 0, -10);
			return camera;
		}

		// An animator whose clips (one second each) are named as the states the code plays.
		public static Animator Anim(GameObject go, params string[] states)
		{
			var animator = go.AddComponent<Animator>();
			// Each clip is one second long and named exactly as the state passed in.
			animator.runtimeAnimatorController = new RuntimeAnimatorController
			{
				animationClips = states.Select(s => new AnimationClip { name = s, length = 1 }).ToArray()
			};
			return animator;
		}

		public static Sprite Blank(string name)
		{
			// A 64 by 64 texture at 100 pixels per unit, pivot at its centre, makes a sprite 0.64
			// units wide.
			Sprite sprite = Sprite.Create(new Texture2D(64, 64), new Rect(0, 0, 64, 64), new Vector2(0.5f, 0.5f), 100);
			sprite.name = name;
			return sprite;
		}

		public static AudioClip Clip(string name, int seconds = 1)
		{
			// One mono channel at 44100 samples a second: the default of 1 second gives 44100
			// samples.
			return AudioClip.Create(name, 44100 * seconds, 1, 44100, false);
		}
	}
}

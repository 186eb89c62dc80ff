using System.Collections;
using UnityEngine;

namespace galnovex
{
	public class SpaceRoot : MonoBehaviour
	{
		[SerializeField] private Camera _mainCamera;
		[SerializeField] private Camera _puzzleCamera;
		[SerializeField] private Camera _puzzleBackCamera;
		[SerializeField] private Camera _uiCamera;
		[SerializeField] private Transform _levels;
		[SerializeField] private IngameUI _ingameMenu;
		[SerializeField] private PauseUI _pauseMenu;
		[SerializeField] private Logic _logic;
		[SerializeField] private Puzzle _puzzle;
		[SerializeField] private Transform _finalAnimalPosition;
		[SerializeField] private Transform _finalBackground;

		private InputInteraction _interaction;
		private int _currentLevel;
		private Transform _curLevel;
		private Camera _activeCamera;

		public Logic Logic { get { return _logic; } }
		
		public Puzzle Puzzle { get { return _puzzle; } }

		public IngameUI IngameMenu { get { return _ingameMenu; } }

		public Camera MainCamera { get { return _mainCamera; } }

		public Camera Camera { get { return _activeCamera; } }
		
		public Camera PuzzleCamera { get { return _puzzleCamera; } }

		public Camera UICamera { get { return _uiCamera; } }

		public Transform Level { get { return _curLevel; } }

		public Transform AnimalPosition { get { return _finalAnimalPosition; } }

		public InputInteraction Interaction
		{
			get { return _interaction; }
			set
			{
				if (_interaction != null)
				{
					_interaction.Deactive();
				}
				_interaction = value;
				_interaction.Active();
			}
		}

		private void Awake()
		{
			Game.Set.SpaceRoot = this;
			_activeCamera = _mainCamera;
		}

		private void Start()
		{
			Game.CurrentState = States.Game;
		}

		private void OnEnable()
		{
			UnPause();
		}

		private void Update()
		{
			if (_interaction != null)
			{
				_interaction.Update();
			}

		}

		private void OnDestroy()
		{
			Game.Set.SpaceRoot = null;

			if (_interaction != null)
			{
				_interaction.Deactive();
			}
		}

		public void ShowFinal(string animalName, AudioClip animalSound)
		{
			Game.UserPref.Data.SetLevelPassed(_currentLevel);
			Game.UserPref.Save();
			_finalBackground.gameObject.SetActive(true);
			IngameMenu.ShowFinal(animalName, animalSound);
		}

		public void ChangeActiveCamera(Camera camera, bool disablePrev = false)
		{
			if (camera == null) camera = _mainCamera;
			InputManager prevInputManager = _activeCamera.GetComponent<InputManager>();
			prevInputManager.enabled = false;
			_activeCamera.gameObject.SetActive(!disablePrev);
			_activeCamera = camera;
			InputManager inputManager = _activeCamera.GetComponent<InputManager>();
			inputManager.enabled = true;
			_activeCamera.gameObject.SetActive(true);
		}

		public void Pause()
		{
			Game.States.GameState.Paused = true;
			_ingameMenu.gameObject.SetActive(false);
			_pauseMenu.gameObject.SetActive(true);
			Interaction = new EmptyInteraction();
			Time.timeScale = 0;
		}

		public void UnPause()
		{
			Game.States.GameState.Paused = false;
			_ingameMenu.gameObject.SetActive(true);
			_pauseMenu.gameObject.SetActive(false);
			Interaction = new CommonInteraction();
			Time.timeScale = 1;
		}

		public void OnRestart()
		{
		}

		public void OnSceneLoad(string scene)
		{
			_curLevel = GameObject.Find("Level").transform;
			_curLevel.parent = _levels.transform;
			_curLevel.localPosition = Vector3.zero;
			Game.Manager.UnloadScene(scene);

			if (Game.UserPref.Data.skipPuzzle)
			{
				HidePuzzleElements(true);
				_logic.Init();
			}
			else
			{
				_puzzle.Init();
			}
		}
		
		public IEnumerator SetLevel(int level)
		{
			_currentLevel = level;

			Game.Analytics.LogEvent ("Game", "Start Level + " + _currentLevel, string.Empty, 0);

#if !TESTING
			string scene = "Level" + level;
			yield return Game.Manager.AddScene(scene, OnSceneLoad);
#else
			string scene = "Testinglevel";
			yield return Game.Manager.AddScene(scene, OnSceneLoad);
#endif

			Game.Advertising.ShowAds();
		}
		
		public void FinishPuzzle()
		{
			_puzzle.Fini();
			_logic.Init();
			
			HidePuzzleElements(false);
		}
		
		public void FinishLevel()
		{
			MenuState menuState = new MenuState();
			Game.States.SetActiveState(menuState);
			Game.Analytics.LogEvent ("Game", "Finish Level + " + _currentLevel, string.Empty, 0);
		}

		private void HidePuzzleElements(bool immediate)
		{
			_puzzleCamera.gameObject.SetActive(false);
			_puzzleBackCamera.gameObject.SetActive(false);
			Game.SpaceRoot.IngameMenu.HidePanel(immediate);
		}
	}
}

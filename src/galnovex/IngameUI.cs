/*
 * In-game overlay. It hides the final panel on start, then shows it with the animal name and keeps
 * the sound for replay on click. It also hides the side panel and routes the back button.
 */
using UnityEngine;
using UnityEngine.UI;

namespace galnovex
{
	public class IngameUI : MonoBehaviour
	{
		private const string openTransitionName = "Open";

		[SerializeField] private Transform _puzzleItems;
		[SerializeField] private Transform _sidePanel;
		[SerializeField] private Transform _final;
		[SerializeField] private Text _finalText;

		private AudioClip _animalSound;

		public Transform PuzzleItems { get { return _puzzleItems; } }

		public void Awake()
		{
			_final.gameObject.SetActive(false);
		}

		public void ShowFinal(string text, AudioClip animalSound)
		{
			_final.gameObject.SetActive(true);
			_finalText.text = text;
			_animalSound = animalSound;
		}

		public void HidePanel(bool immediate)
		{
			// Immediate mode turns the panel off at once, as when the puzzle is skipped. Otherwise
			// it sets the Animator's Open bool so the transition plays.
			if (immediate)
			{
				_sidePanel.gameObject.SetActive(false);
				return;
			}
			
			Animator anim = _sidePanel.GetComponent<Animator>();
			anim.SetBool(openTransitionName, true);
		}

		public void OnBack()
		{
			// While zoomed into another camera, back returns to the main camera and disables the
			// zoomed one. Only from the main camera does back leave for the menu.
			bool isMagnifying = Game.SpaceRoot.Camera != Game.SpaceRoot.MainCamera;
			if (isMagnifying)
			{
				Game.SpaceRoot.ChangeActiveCamera(Game.SpaceRoot.MainCamera, true);
			}
			else
			{
				Game.States.SetActiveState(new MenuState());
			}
		}

		public void OnAnimalClick()
		{
			if (_animalSound)
			{
				Game.Sound.Play(_animalSound, 1f);
			}
		}
	}
}

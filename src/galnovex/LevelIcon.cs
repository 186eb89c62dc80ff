/*
 * Level button on the level choice page. On enable it plays the animator state that matches the
 * saved level status. If a lock image is set, it shows either the lock or the animal, depending on
 * whether the gift manager reports the level as open. Clicks reach ChooseLevelPage only for open
 * levels.
 */
using UnityEngine;
using UnityEngine.UI;

namespace galnovex
{
	public class LevelIcon : MonoBehaviour
	{
		[SerializeField] private int _levelIndex;
		[SerializeField] private Image _level, _animal, _animalBack, _lock;

		private readonly string StateClosed = "AnimalIcon_Closed";
		private readonly string StateOpened = "AnimalIcon_Opened";
		private readonly string StateShow   = "AnimalIcon_Show";

        private void OnEnable()
        {
			bool opened = Singleton<GiftManager>.Instance.IsLevelOpen(_levelIndex);
            
            Animator animator = GetComponentInChildren<Animator>();

            SaveData.LevelStatus.State levelStatus = Game.UserPref.Data.GetLevelStatus(_levelIndex);
			if (levelStatus == SaveData.LevelStatus.State.Closed)
				animator.Play(StateClosed);
			else if (levelStatus == SaveData.LevelStatus.State.Opened)
                animator.Play(StateOpened);
			else
				animator.Play(StateShow);

			if (_lock)
			{
				_lock.gameObject.SetActive(!opened);
				_animal.transform.parent.gameObject.SetActive(opened);

				// Locked level art is tinted to 40% brightness and keeps full alpha.
				if (!opened) _level.color = new Color(0.4f, 0.4f, 0.4f, 1);
			}

			// The animal back shows only for Closed status, whatever the lock check says.
			_animalBack.gameObject.SetActive(levelStatus == SaveData.LevelStatus.State.Closed);
        }

		public void OnChooseLevel()
		{
			bool opened = Singleton<GiftManager>.Instance.IsLevelOpen(_levelIndex);
			if (!opened) return;
			
			Game.MenuRoot.Pages.ChooseLevel.OnChooseLevel(_levelIndex);
		}
		
	}
}

/*
 * Long-press gate for the parents' area. A press starts the progress animation and a 2-second
 * timer. Releasing early stops the timer and empties the progress, while holding through opens the
 * parent page.
 */
using System.Collections;
using UnityEngine;

namespace galnovex
{
	public class ParentsButton : MonoBehaviour
	{
		[SerializeField] private Animator _progressAnim;

		private readonly string progressStateEmpty = "ParentButton_Empty";
		private readonly string progressState      = "ParentButton_Progress";

		public void OnPressStart()
		{
			_progressAnim.Play(progressState);
			// Stopping first keeps repeated presses from stacking timers.
			StopAllCoroutines();
			StartCoroutine(ShowParentsWindow());
		}

		public void OnPressFinish()
		{
			HideProgress();
			StopAllCoroutines();
		}

		private void HideProgress()
		{
			_progressAnim.Play(progressStateEmpty);
		}

		private IEnumerator ShowParentsWindow()
		{
			yield return new WaitForSeconds(2f);
			Game.MenuRoot.Pages.Parent.Open();
			HideProgress();
		}
	}
}

/*
 * Holding the button plays a progress animation and starts a two-second timer; releasing it early
 * resets the animation and cancels the timer, while a completed hold opens the configured
 * promotion link and logs a marketing event.
 */
namespace galnovex
{
    using System.Collections;
    using UnityEngine;

    public class TryMoreButton : MonoBehaviour
    {
        [SerializeField]
        private Animator _progressAnim;

        private readonly string moreAppsProgressStateEmpty = "MoreAppsProgressEmpty";
        private readonly string moreAppsProgressState = "MoreAppsProgress";

        public void OnPressStart()
        {
            _progressAnim.Play(moreAppsProgressState);

            // Stopping first keeps only one timer running, so a repeated press restarts the full
            // two seconds.
            this.StopAllCoroutines();
            this.StartCoroutine(ShowMoreApps());
        }

        public void OnPressFinish()
        {
            HideProgress();
            this.StopAllCoroutines();
        }

        private void HideProgress()
        {
            _progressAnim.Play(moreAppsProgressStateEmpty);
        }

        private IEnumerator ShowMoreApps()
        {
            yield return new WaitForSeconds(2.0f);

            HideProgress();

            string link = Game.Config.GetTryMoreLink();
            Application.OpenURL(link);

            Game.Analytics.LogEvent("Marketing", "Try More", string.Empty, 0L);
        }
    }
}

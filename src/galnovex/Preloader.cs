/*
 * Loading screens. The main one stays up until the manager hides it when a load is done; the fade
 * has no load to wait for and hides itself after a short while.
 */
using System.Collections;
using UnityEngine;

namespace galnovex
{
	public class Preloader : MonoBehaviour
	{
		private const float FadeTime = 2f;

		[SerializeField] private GameObject _main;
		[SerializeField] private GameObject _fade;

		public void Activate(PreloaderType type)
		{
			switch (type)
			{
				case PreloaderType.Main:
					_main.SetActive(true);
					break;
				case PreloaderType.Fade:
					StartCoroutine(ShowFade());
					break;
			}
		}

		public void Hide()
		{
			_main.SetActive(false);
		}

		private IEnumerator ShowFade()
		{
			_fade.SetActive(true);
			yield return new WaitForSeconds(FadeTime);
			_fade.SetActive(false);
		}
	}
}

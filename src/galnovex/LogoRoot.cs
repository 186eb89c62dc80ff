/*
 * Logo scene root. It registers itself, waits _showTime seconds (5 by default), then switches to
 * the menu state with the preloader shown.
 */
using System.Collections;
using UnityEngine;

namespace galnovex
{
	public class LogoRoot : MonoBehaviour
	{
		[SerializeField] private float _showTime = 5f;

		private void Awake()
		{
			Game.Set.LogoRoot = this;
			StartCoroutine(Show());
		}

		private IEnumerator Show()
		{
			yield return new WaitForSeconds(_showTime);

			// show next state
			MenuState menuState = new MenuState(true);
			Game.States.SetActiveState(menuState);
		}
	}
}

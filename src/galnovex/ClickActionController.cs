/*
 * Starts its action batch when touched, unless a batch is already running, and can place and play
 * a click hint animation at its own position.
 */
using UnityEngine;

namespace galnovex
{
	public class ClickActionController : ActionControllerBase 
	{
		private readonly string notifyAnimName = "Notify_Click";

		protected override void OnTouchDown()
		{
			if (_started)
			{
				return;
			}
			
			StartActions();
		}
		
		public override bool HasNotify()
		{
			return true;
		}
		
		public override void ShowNotify(Animator notify)
		{
			Debug.Log("ShowNotify = " + name);
			notify.transform.position = transform.position;
			notify.Play(notifyAnimName, -1, 0f);
		}
	}
}

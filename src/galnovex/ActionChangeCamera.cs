/*
 * Asks the space root to switch to the given camera, optionally disabling the previous one, then
 * finishes.
 */
using UnityEngine;

namespace galnovex
{
	public class ActionChangeCamera : ActionBase
	{
		public Camera _camera = null;

		public bool _disablePrev = false;

		protected override void DoAction()
		{
			Game.SpaceRoot.ChangeActiveCamera(_camera, _disablePrev);
			Finish();
		}
	}
}

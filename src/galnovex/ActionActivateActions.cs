/*
 * Activates or deactivates each GameObject under the holder that carries an action controller,
 * including inactive ones, but skips this action's own object, then finishes.
 */
using UnityEngine;

namespace galnovex
{
	public class ActionActivateActions : ActionBase
	{
		[SerializeField]
		private Transform _holder;

		[SerializeField]
		private bool _activate = true;

		protected override void DoAction()
		{
			ActionControllerBase[] actions = _holder.GetComponentsInChildren<ActionControllerBase>(true);
			foreach (ActionControllerBase action in actions)
			{
				if (action.gameObject != this.gameObject)
				{
					action.gameObject.SetActive(_activate);
				}
			}
			Finish();
		}
	}
}

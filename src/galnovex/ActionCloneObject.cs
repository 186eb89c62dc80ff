/*
 * Instantiates a copy of the clone template at the target's position and rotation and activates
 * it. Without a template it only finishes.
 */
using UnityEngine;

namespace galnovex
{
	public class ActionCloneObject : ActionBase
	{
		[SerializeField]
		public Transform _clone = default(Transform);

		[SerializeField]
		public Transform _targetPosition = default(Transform);

		protected override void DoAction()
		{
			if (_clone != null)
			{
				Transform clone = GameObject.Instantiate(_clone, _targetPosition.position, _targetPosition.rotation);
				clone.gameObject.SetActive(true);
			}

			Finish();
		}

	}
}

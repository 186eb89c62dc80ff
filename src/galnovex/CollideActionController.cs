/*
 * Starts its actions on a 2D collision that passes the collider filter and is fast enough.
 */
using UnityEngine;

namespace galnovex
{
	public class CollideActionController : ActionControllerBase 
	{
		[SerializeField]
		private float _force = 0f;

		[SerializeField]
		private Collider2D[] _colliders;

		protected bool _active;
			
		void OnCollisionEnter2D(Collision2D coll)
		{
			if (_started)
			{
				return;
			}
			
			// An empty collider list accepts any collider.
			bool foundCollider = _colliders.Length == 0 || System.Array.IndexOf(_colliders, coll.collider) >= 0;
			if (!foundCollider)
			{
				return;
			}

			float deltaV = coll.relativeVelocity.sqrMagnitude;

			// Squared speeds are compared, so no square root is needed. With _force 3, a relative
			// speed of 2 (4 < 9) is ignored, and a zero force accepts any hit.
			bool forceEnough = (_force == 0 || (deltaV >= _force*_force));
			if (!forceEnough)
			{
				return;
			}
			
			StartActions();
		}
	}
}

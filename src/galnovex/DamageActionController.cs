/*
 * Subtracts each damage it receives from a remaining pool and starts its actions once the pool
 * drops to zero or below.
 */
using UnityEngine;

namespace galnovex
{
	public class DamageActionController : ActionControllerBase
	{
		[SerializeField]
		private float _damage = 10f;

		void OnDamage(float damage)
		{
			_damage -= damage;

			if (_damage <= 0)
			{
				StartActions();
			}
		}
	}
}

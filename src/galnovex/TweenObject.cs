using System.Collections.Generic;
using UnityEngine;

namespace galnovex
{
	// Runs a tween on its own object.
	public class TweenObject : MonoBehaviour
	{
		private Tween _tween = new Tween();

		public void AddTween(List<TweenParam> parms)
		{
			_tween.addObjectTween(gameObject, parms);
		}

		private void Update()
		{
			_tween.update(Time.deltaTime);
		}
	}
}

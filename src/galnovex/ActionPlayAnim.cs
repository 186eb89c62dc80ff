/*
 * Restarts the named Animator state from its beginning and finishes once the current state on
 * layer 0 reaches a normalized time of 1. lengthTime is only reported as the play time.
 */
using UnityEngine;

namespace galnovex
{
	public class ActionPlayAnim : ActionBase
	{
		public Animator	animator;

		[HideInInspector]
		public string	stateName;
		
		[HideInInspector]
		public float 	lengthTime;

		protected override void DoAction()
		{
			animator.Play(stateName, -1, 0f);
		}

		protected override float GetPlayTimeInternal()
		{
			return lengthTime;
		}
		
		protected override void DoUpdate()
		{
			var animState = animator.GetCurrentAnimatorStateInfo(0);
			
			if (animState.normalizedTime >= 1)
			{
				Finish(0f);
			}
		}
	}
}

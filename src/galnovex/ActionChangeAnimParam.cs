/*
 * Sets one Animator parameter, chosen by the stored name and type, to the matching stored value,
 * then finishes immediately.
 */
using UnityEngine;

namespace galnovex
{
	public class ActionChangeAnimParam : ActionBase
	{
		[SerializeField]
		private Animator _animator;

		[SerializeField][HideInInspector]
		// Anim param name
		private string _paramName = string.Empty;

		[SerializeField][HideInInspector]
		private AnimatorControllerParameterType _paramType = AnimatorControllerParameterType.Bool;

		[SerializeField][HideInInspector]
		private bool _boolParam;

		[SerializeField][HideInInspector]
		private float _floatParam;

		[SerializeField][HideInInspector]
		private int _intParam;

		protected override void DoAction()
		{
			// Bool and Float get their own setters. Every other type, Trigger included, falls
			// through to SetInteger with the int value, so only Int parameters are handled
			// meaningfully by the last branch.
			if (_paramType == AnimatorControllerParameterType.Bool)
			{
				_animator.SetBool(_paramName, _boolParam);
			}
			else
				if (_paramType == AnimatorControllerParameterType.Float)
				{
					_animator.SetFloat(_paramName, _floatParam);
				}
				else
				{
					_animator.SetInteger(_paramName, _intParam);
				}
			Finish();
		}
	}
}

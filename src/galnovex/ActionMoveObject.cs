/*
 * Tweens the moved transform's X and Y to the target's position over _moveTime with sine easing,
 * and finishes after that same time. The tween advances through DoUpdate, which the base calls
 * each frame while the action is running.
 */
using UnityEngine;
using System.Collections.Generic;

namespace galnovex
{
	public class ActionMoveObject : ActionBase
	{
		[SerializeField]
		private Transform _moved;

		[SerializeField]
		private Transform _target;
		
		[SerializeField]
		private float _moveTime = 1f;

		private Tween _tween = new Tween();
		
		protected override void DoAction()
		{
			// The target position is read once here, so later movement of the target is not
			// followed.
			var pos = _target.position;

			List<TweenParam> list = new List<TweenParam>()
			{
				new TweenParam { type = TweenType.X, initTime=0, endTime=_moveTime, endValue=pos.x, offsetType = OffsetType.GLOBAL, easing = Easing.Sine.easeIn},
				new TweenParam { type = TweenType.Y, initTime=0, endTime=_moveTime, endValue=pos.y, offsetType = OffsetType.GLOBAL, easing = Easing.Sine.easeIn}
			};

			_tween.addObjectTween(_moved.gameObject, list);

			Finish(_moveTime);
		}

		protected override float GetPlayTimeInternal()
		{
			return _moveTime;
		}

		protected override void DoUpdate()
		{
			_tween.update(Time.deltaTime);
		}
	}
}

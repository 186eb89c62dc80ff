/*
 * Tweens the chosen animal to the space root's animal position while scaling it to _finalScale. It
 * also shows the localized animal name with its sound and finishes after _time. The tween only
 * advances in DoUpdate, which the base calls each frame between DoAction and the delayed Finish.
 */
using UnityEngine;
using System.Collections.Generic;

namespace galnovex
{
	public class ActionChooseAnimal : ActionBase
	{
		[SerializeField]
		private Transform _animal;
		
		[SerializeField]
		private float _finalScale = 1f;
		
		[SerializeField]
		private AudioClip _animalSound;
		
		[SerializeField]
		private float _time = 1.5f;

		[SerializeField]
		private string _animalName = string.Empty;
		
		private Tween _tween = new Tween();
		
		protected override void DoAction()
		{
			// The destination is sampled once at start, so the tween does not follow the anchor if
			// it moves later.
			var pos = Game.SpaceRoot.AnimalPosition.position;
			
			List<TweenParam> list = new List<TweenParam>()
			{
				new TweenParam { type = TweenType.X, initTime=0, endTime=_time, endValue=pos.x, offsetType = OffsetType.GLOBAL, easing = Easing.Sine.easeIn},
				new TweenParam { type = TweenType.Y, initTime=0, endTime=_time, endValue=pos.y, offsetType = OffsetType.GLOBAL, easing = Easing.Sine.easeIn},
				new TweenParam { type = TweenType.SCALE, initTime=0, endTime=_time, endValue = _finalScale, offsetType = OffsetType.GLOBAL, easing = Easing.Sine.easeIn},
			};
			
			_tween.addObjectTween(_animal.gameObject, list);
			
			var text = Game.Localization.Localize(_animalName);
			Game.SpaceRoot.ShowFinal(text, _animalSound);
			
			// Finish is delayed by the same _time as the tween. The callback therefore fires once
			// the motion has had its full duration, matching what GetPlayTimeInternal reports.
			Finish(_time);
		}
		
		protected override float GetPlayTimeInternal()
		{
			return _time;
		}
		
		protected override void DoUpdate()
		{
			_tween.update(Time.deltaTime);
		}
	}
}

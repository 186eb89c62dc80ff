/*
 * Turns a clicked circle by minus 90 degrees of z with a 0.3 s tween, one circle at a time.
 * StartActions runs once every circle sits at zero degrees. A touch on the controller itself calls
 * StartActions directly.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace galnovex
{
    public class RotateCirclesController : ActionControllerBase
    {
        [SerializeField]
        private Circle[] _circles;
        [SerializeField]
        private AudioClip _audioRotate;

        private State _state;
        private Tween _tween = new Tween();

        protected override void OnTouchDown()
        {
            if (_started)
                return;

            StartActions();
        }

        public void OnCircleClick(Circle circle)
        {
            if(_started || !IsAwake)
                return;

            if (_state != State.Stay)
                return;

            StartCoroutine(RotateCircle(circle));
        }

        public void Update()
        {
            _tween.update(Time.deltaTime);
        }

        private IEnumerator RotateCircle(Circle circle)
        {
            _state = State.Rotation;
            float rotateTime = 0.3f;
            Game.Sound.Play(_audioRotate);
            
            // Can go negative: z = 0 gives -90, which eulerAngles later reads back as 270.
            float endValue = circle.transform.eulerAngles.z - 90f;

            List<TweenParam> parms = new List<TweenParam>
            {new TweenParam {
                type = TweenType.ZEULER, endTime = rotateTime, endValue = endValue,
                offsetType = OffsetType.GLOBAL, easing = Easing.Sine.easeIn
            }};

            _tween.addObjectTween(circle.gameObject, parms);

            yield return new WaitForSeconds(rotateTime);

            _tween.clear();

            // Sets the exact end angle once the tween is cleared, so the match test reads that
            // angle rather than the last tweened value.
            Utils.SetEulerZ(circle.transform, endValue);

            // Reopens clicks before the check. A match moves to WaitForFinish, which nothing here
            // leaves.
            _state = State.Stay;

            if (CheckForMatch())
            {
                _state = State.WaitForFinish;
                StartActions();
            }
        }

        private bool CheckForMatch()
        {
            // Array.Find returns the first circle whose rounded angle is not a multiple of 360;
            // none means every circle matches. For example, 359.6 rounds to 360 and counts as
            // aligned.
            return System.Array.Find(_circles, 
                c => !Mathf.Approximately(Mathf.Round(c.transform.eulerAngles.z) % 360f, 0f)) == null;
        }
        
        private enum State
        {
            Stay,
            Rotation,
            WaitForFinish
        }
    }
}

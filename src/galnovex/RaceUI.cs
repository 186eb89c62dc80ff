/*
 * Tracks two held buttons, forward and backward, and fires callbacks. Releasing one resumes the
 * other if it is still held; otherwise stop fires. Callbacks are public fields assigned elsewhere,
 * and _onBackward uses the OnForward delegate type.
 */
using UnityEngine;

namespace galnovex
{
    public class RaceUI : MonoBehaviour
    {
        public delegate void OnForward(); 
        public delegate void OnStop(); 

        public OnForward _onForward;
        public OnForward _onBackward;
        public OnStop _onStop;
        private bool _isForward;
        private bool _isBackward;

        public void Forward()
        {
            _isForward = true;

            if (_onForward != null) _onForward();
        }

        public void Backward()
        {
            _isBackward = true;

            if (_onBackward != null) _onBackward();
        }

        public void StopForward()
        {
            _isForward = false;

            // Releasing forward while backward is held fires backward again instead of stop.
            if (_isBackward) _onBackward();

            if (!_isBackward) _onStop();
        }

        public void StopBackward()
        {
            _isBackward = false;

            if (_isForward) _onForward();
            else _onStop();
        }
    }
}

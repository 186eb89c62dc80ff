/*
 * Waits until no entry of _controllers still exists as a Unity object, then calls StartActions
 * once.
 */
using UnityEngine;

namespace galnovex
{
    public class WaitOtherActionController : ActionControllerBase
    {
        [SerializeField]
        private ActionControllerBase[] _controllers;
        
        private ItemState _state;
        
        private enum ItemState
        {
            Stay,
            WaitForFinish,
            Done
        }
        
        private void OnEnable()
        {
            _state = ItemState.Stay;
        }
        
        protected override void DoUpdate()
        {
            bool isFinished = true;
            // Any entry that still tests true keeps the controller waiting, while destroyed or
            // unassigned entries count as finished. An empty array starts on the first DoUpdate.
            // WaitForFinish stops later scans until OnEnable resets the state.
            if (_state == ItemState.Stay)
            {
                for (int i = 0; i != _controllers.Length; i++)
                {
                    if (_controllers[i])
                    {
                        isFinished = false;
                        break;
                    }
                }
                if (isFinished)
                {
                    StartActions();
                    _state = ItemState.WaitForFinish;
                }
            }
        }
    }
}

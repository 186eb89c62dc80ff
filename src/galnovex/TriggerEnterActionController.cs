/*
 * Calls StartActions when a 2D trigger contact comes from one of _colliders. It ignores other
 * colliders, and any contact once _started is set.
 */
using UnityEngine;

namespace galnovex
{
    public class TriggerEnterActionController : ActionControllerBase
    {
        [SerializeField] 
        private Collider2D[] _colliders;
        
        protected bool _active;

        private void OnTriggerEnter2D(Collider2D coll)
        {
            if(_started)
                return;

            if(System.Array.IndexOf(_colliders, coll) >= 0)
                StartActions();
        }
    }
}

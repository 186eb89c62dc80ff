/*
 * Forwards an input-down hit on this circle to a RotateCirclesController found under its parent.
 * It does nothing when there is no parent or no controller.
 */
using UnityEngine;

namespace galnovex
{
	public class Circle : MonoBehaviour
    {
        public RotateCirclesController Controller
        {
            get
            {
                return transform.parent ? transform.parent.GetComponentInChildren<RotateCirclesController>() : null;
            }
        }
		
        void OnInputDown(InputHit hit)
        {
			if (Controller)
			{
            	Controller.OnCircleClick(this);
			}
        }
	}
}

/*
 * Forwards each 2D collision enter, stay and exit callback this collider receives to the target's
 * components by message name, so another object can react to these contacts; without a target,
 * nothing happens.
 */
using UnityEngine;

public class CollideDispatcher : MonoBehaviour 
{
	[SerializeField]
	private Transform _target;

	private void OnCollisionEnter2D(Collision2D coll)
	{
		if (_target) _target.SendMessage("OnCollisionEnter2D", coll, SendMessageOptions.DontRequireReceiver);
	}

	private void OnCollisionExit2D(Collision2D coll)
	{
		if (_target) _target.SendMessage("OnCollisionExit2D", coll, SendMessageOptions.DontRequireReceiver);
	}

	private void OnCollisionStay2D(Collision2D coll)
	{
		if (_target) _target.SendMessage("OnCollisionStay2D", coll, SendMessageOptions.DontRequireReceiver);
	}
}

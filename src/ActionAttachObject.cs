/*
 * Moves the attached object under the parent object while keeping its world position, then
 * finishes immediately.
 */
using UnityEngine;

public class ActionAttachObject : ActionBase
{
	public GameObject attachedObject;
	public GameObject parentObject;

	protected override void DoAction() 
	{
		var tempPos = attachedObject.transform.position;
		attachedObject.transform.parent = parentObject.transform;
		attachedObject.transform.position = tempPos;
		Finish();
	}
}

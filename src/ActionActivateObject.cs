/*
 * Sets the target GameObject active or inactive according to the activate flag, then reports
 * completion in the same call.
 */
using UnityEngine;
using System.Collections;

public class ActionActivateObject : ActionBase
{
	public GameObject target = null;
	public bool activate = true;
	
	protected override void DoAction() {
		target.SetActive(activate);
		Finish();
	}
	
	IEnumerator SetActive()
	{
		yield return new WaitForFixedUpdate();
		if (target)
			target.SetActive(activate);
		Finish();
	}
}

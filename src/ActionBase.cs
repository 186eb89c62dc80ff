/*
 * Base for one step that a controller runs. Action stores the completion callback, optionally
 * waits delay seconds, then calls the subclass DoAction. Subclasses must call Finish, which
 * invokes the callback once, clears it and disables the component. Update forwards to DoUpdate
 * only between the start and Finish.
 */
using UnityEngine;
using System.Collections;


[System.Serializable]
public class ActionBase : MonoBehaviour {

	public delegate void OnFinish(ActionBase action);
	public float delay = 0;
	
	[HideInInspector]
	public bool  waitForAction = true;
	
	protected bool _started = false;
	OnFinish _onFinish;
	
	public void Action(OnFinish onFinish)
	{
		enabled = true;
		_started = false;
		_onFinish = onFinish;
		
		// A zero delay runs DoAction synchronously, so an action that finishes at once invokes the
		// callback before Action returns.
		if (delay == 0)
		{
			_started = true;
			DoAction();
		} else
		{
			StartCoroutine(ActionStart());
		}
	}
	
	void OnDisable()
	{
	}
	
	IEnumerator ActionStart()
	{
		yield return new WaitForSeconds(delay);
		_started = true;
		DoAction();
	}
	
	public float GetPlayTime()
    {
		return delay + GetPlayTimeInternal();
    }
	
	protected void Finish(float time = 0)
	{
		if (time == 0)
		{
			_started = false; 
			// The callback is cleared after use, so a second Finish on the same run would invoke
			// null.
			_onFinish.Invoke(this);
			_onFinish = null;
			enabled = false;
		} else
		{
			StartCoroutine( DelayedFinish(time) );
		}
	}
	
	IEnumerator DelayedFinish(float time)
	{
		yield return new WaitForSeconds(time);
		Finish();
	}
	
	void Update()
	{
		if (_started)
		{
			DoUpdate();
		}
	}
	
	protected virtual void DoUpdate()
	{
		
	}
	
	protected virtual float GetPlayTimeInternal()
	{
		return 0;
	}
	
	protected virtual void DoAction()
	{
	}
	
	public virtual void OnInspectorUpdate()
	{
	}
}

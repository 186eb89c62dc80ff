/*
 * Named events sent to groups of listeners: a call reaches every handler subscribed to its group.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace galnovex
{
	public class Events
	{
		public delegate void Handler(string name, object sender, EventArgs args);

		private Dictionary<string, Handler> _groups = new Dictionary<string, Handler>();

		public void Subscribe(string group, Handler handler)
		{
			Handler handlers;
			_groups.TryGetValue(group, out handlers);
			_groups[group] = handlers + handler;
		}

		public void Unsubscribe(string group, Handler handler)
		{
			Handler handlers;
			if (_groups.TryGetValue(group, out handlers))
			{
				_groups[group] = handlers - handler;
			}
		}

		public void Call(string name, object sender, EventArgs args, string group)
		{
			// The handlers as they are now: one that (un)subscribes during the call changes the next call.
			Handler handlers;
			if (_groups.TryGetValue(group, out handlers) && handlers != null)
			{
				handlers(name, sender, args);
			}
		}
	}

	// An input event: the object it happened on (null for none) and the touch.
	public class InputEventArgs : EventArgs
	{
		private GameObject _object;
		private InputHit _hit;

		public InputEventArgs(GameObject obj, InputHit hit)
		{
			_object = obj;
			_hit = hit;
		}

		public GameObject Object
		{
			get { return _object; }
		}

		public InputHit Hit
		{
			get { return _hit; }
		}
	}

	public struct InputHit
	{
		public bool active;
		public Vector3 clickPosition;
		public Vector3 activePosition;
		public int touchId;
		public GameObject clickedObject;
		public float activeStartTime;
	}
}

/*
 * Base trigger that runs every ActionBase on its object and its children as one batch. Subclasses
 * react to input, updates or other events and call StartActions. Each action reports back through
 * OnFinishAction, and once the active list empties the controller tells the game logic and is
 * ready again. While a batch runs, or while the controller is asleep, input and update hooks are
 * ignored.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace galnovex
{
	[DisallowMultipleComponent]
	public class ActionControllerBase: MonoBehaviour
	{
		/// <summary>
		/// A stage order of -1 marks the controller as permanent rather than tied to a stage.
		/// </summary>
		public static readonly int PermanentOrder = -1;

		[SerializeField][HideInInspector]
		protected int _stageOrder = ActionControllerBase.PermanentOrder;

		protected bool _started = false;
		
		protected InputHit _inputHit;
		
		private List<ActionBase> _activeActions = new List<ActionBase>();
		
		public int StageOrder
	    {
	        get
	        {
				return _stageOrder;
	        }
			set
	        {
				_stageOrder = value;
	        }
	    }
		
		public bool IsPermanent
		{
			get
			{
				return _stageOrder == PermanentOrder;
			}
		}

		public bool IsAwake
		{
			get
			{
				return enabled;
			}
			set
			{
				enabled = value;
				// Sleeping also turns off any 2D collider on the object, so it stops receiving
				// hits.
				var collider = GetComponent<Collider2D>();

				if (collider)
				{
					collider.enabled = value;
				}
			}
		}
		
		private void Start()
		{
			// Actions start disabled. ActionBase.Action re-enables each one when the batch runs.
			var actions = gameObject.GetComponentsInChildren<ActionBase>();
			foreach(var a in actions)
			{
				a.enabled = false;
			}
		}
		
		private void Update()
		{
			if (_started || !IsAwake)
			{
				return;
			}

            DoUpdate();
        }
		
		private void OnInputDown(InputHit hit)
		{
			if (_started || !IsAwake)
			{
				return;
			}

			_inputHit = hit;

			OnTouchDown();
		}

		private void OnInputUp(InputHit hit)
		{
			if (_started || !IsAwake)
			{
				return;
			}
			
			OnTouchUp();

		}

		protected bool TouchActive()
		{
			return InputManager.GetTouchDown(_inputHit.touchId);
		}

		protected Vector3 TouchPosition()
		{
			var pos = InputManager.GetTouchPosition(_inputHit.touchId);

			var result = Game.SpaceRoot.Camera.ScreenToWorldPoint(pos);

			result.z = 0;

			return result;
		}

		protected void StartActions()
		{
			if (_started)
			{
				Debug.LogError("Actions already started");
				return;
			}
			
			_started = true;
			
			_activeActions = gameObject.GetComponentsInChildren<ActionBase>().ToList();
			
			// The loop walks a copy because actions that finish synchronously remove themselves
			// from _activeActions during the loop.
			var acts = _activeActions.ToList();
			foreach(var action in acts)
			{
				action.Action(OnFinishAction);
			}
			
			// With no actions, or when every action finishes synchronously, OnActionFinished is
			// reported before the OnActionStarted call below.
			CheckFinish();

			Game.SpaceRoot.Logic.OnActionStarted(this);

		}

		protected void CheckFinish()
		{
			if (!_started)
			{
				return;
			}
			
			if (!_activeActions.Any())
			{
				_started = false;
				Game.SpaceRoot.Logic.OnActionFinished(this);
			}
		}

		protected void OnFinishAction(ActionBase action)
		{
			_activeActions.Remove(action);
			CheckFinish();
		}
		
		protected virtual void DoUpdate()
		{
			
		}
		
		protected virtual void OnTouchDown()
		{
			
		}

		protected virtual void OnTouchUp()
		{
			
		}

		public virtual bool HasNotify()
		{
			return false;
		}
		
		public virtual void ShowNotify(Animator notifyObject)
		{
			
		}
		
		public virtual bool IsActive()
		{
			return false;
		}
	}
}

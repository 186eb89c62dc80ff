/*
 * How input reaches the level: CommonInteraction sends each input event to the object it happened
 * on; EmptyInteraction (the pause) lets it go nowhere.
 */
using System;
using UnityEngine;

namespace galnovex
{
	public abstract class InputInteraction
	{
		public abstract void Active();

		public abstract void Deactive();

		public abstract void Update();
	}

	public class CommonInteraction : InputInteraction
	{
		private const string InputGroup = "INPUT";

		public override void Active()
		{
			Game.Events.Subscribe(InputGroup, OnInput);
		}

		public override void Deactive()
		{
			Game.Events.Unsubscribe(InputGroup, OnInput);
		}

		public override void Update()
		{
		}

		// The event's name is the message: OnInputDown, OnInputUp or OnInputClick.
		private void OnInput(string name, object sender, EventArgs args)
		{
			InputEventArgs input = args as InputEventArgs;
			if (input != null && input.Object != null)
			{
				input.Object.SendMessage(name, input.Hit, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	public class EmptyInteraction : InputInteraction
	{
		public override void Active()
		{
		}

		public override void Deactive()
		{
		}

		public override void Update()
		{
		}
	}
}
